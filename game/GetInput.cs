/*
 * Builds an input string each frame from the device tilt and which quadrant of grabGUI is touched,
 * and passes it to the RemoteControl once one is found.
 */
using UnityEngine;

public class GetInput : MonoBehaviour {
	
	public GUITexture grabGUI;

	private Vector3 grabGUIcenter				= Vector3.zero;
	
	private RemoteControl remoteControl;
	private string inputData 					= string.Empty;
	
	public void Awake() {
		// The quadrant centre is worked out once from pixelInset, so later changes to the
		// texture's inset are not picked up.
		grabGUIcenter.x				= grabGUI.pixelInset.x + grabGUI.pixelInset.width * 0.5f;
		grabGUIcenter.y				= grabGUI.pixelInset.y + grabGUI.pixelInset.height * 0.5f;
	}
	
	public void Update() {
		// Tilt y is rounded to two decimals, so 0.4567 becomes 0.46, and touching the up-right
		// quadrant gives "0.46:1".
		inputData						= string.Empty + (Mathf.Round(Input.acceleration.y * 100) / 100) + ":" + GetSquareInputID(grabGUI, grabGUIcenter);
				
		if (remoteControl)
			remoteControl.inputData	= inputData;
		else
			remoteControl				= (RemoteControl)FindObjectOfType(typeof(RemoteControl));
	
	}
	
	/// <summary>
	/// Returns "10" when no touch hits the texture. With several hits, the last touch wins.
	/// </summary>
	public string GetSquareInputID(GUITexture gui, Vector3 centerPos) {
		var inputID 						= "10";
		
		foreach (Touch myTouch in Input.touches) {
			if (gui.HitTest(myTouch.position)) {
				if (myTouch.position.x < centerPos.x) {
					if (myTouch.position.y < centerPos.y)
						inputID				= "2";	// down left
					else
						inputID				= "0";	// up left
				}
				else {
					if (myTouch.position.y < centerPos.y)
						inputID				= "3";	// down right
					else
						inputID				= "1";	// up right
				}
			}
		}
		
		return inputID;
	}
}

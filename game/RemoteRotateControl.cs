/*
 * Maps a touch on a pad to one of four direction codes by its angle from straight up, and hands
 * the code to the shared RemoteControl as rotateID. Start scales the pad's size from a
 * 480-pixel-wide layout without moving it and records its center. Update stores the code, fades
 * the pad in to its authored alpha and shows the texture for that code, or the idle texture at
 * index 4.
 */
using UnityEngine;

[System.Serializable]
public class RemoteRotateControl : MonoBehaviour {
	
	private int inputID;
	
	public Texture2D[] textures;
	
	private GUITexture gui;
	
	private Rect defaultRect;
	
	private Vector2 guiTouchOffset;
	
	private Vector2 guiCenter;
	
	private float guiAlpha;
	
	private float targetAlpha;
	
	private int baseID;
	
	private RemoteControl remoteControl;
	
	public virtual void Awake () {
		useGUILayout = false;
	}
	
	public virtual void Start () {
		remoteControl = (RemoteControl)FindObjectOfType(typeof(RemoteControl));
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		var inset = gui.pixelInset;
		inset.width = gui.pixelInset.width * (Screen.width / 480f);
		gui.pixelInset = inset;
		inset = gui.pixelInset;
		inset.height = gui.pixelInset.height * (Screen.width / 480f);
		gui.pixelInset = inset;
		defaultRect = gui.pixelInset;
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		targetAlpha = gui.color.a;
	}
	
	/// <summary>
	/// Vector3.Angle gives 0 to 180 degrees from the up vector. Under 45 is up (0), over 135 is
	/// down (1), and the band between is split by x into right (2) or left (3). For a touch 10
	/// right of and 10 above the center, the angle is exactly 45, which falls in the middle band,
	/// so x decides and the result is 2. When no touch hits, the result is 10; the last hitting
	/// touch wins.
	/// </summary>
	public virtual int GetRotateID () {
		inputID = 10;
		var touchOffset = new Vector3(0, 0, 0);
		var up = new Vector3(0, 1f, 0);
		float angle = 0;
		foreach (Touch touch in Input.touches) {
			if (gui.HitTest(touch.position)) {
				touchOffset = new Vector3(touch.position.x - guiCenter.x, touch.position.y - guiCenter.y, 0);
				angle = Vector3.Angle(touchOffset, up);
				if (angle < 45) {
					inputID = 0;
				}
				else {
					if (angle > 135) {
						inputID = 1;
					}
					else {
						if (touch.position.x > guiCenter.x) {
							inputID = 2;
						}
						else {
							inputID = 3;
						}
					}
				}
			}
		}
		return inputID;
	}
	
	public virtual void Update () {
		GetRotateID();
		remoteControl.rotateID = inputID;
		guiTexture.enabled = true;
		// Uses the same fade as the grab pad: +0.066 per frame, capped at targetAlpha.
		guiAlpha += 0.066f;
		if (guiAlpha > targetAlpha) {
			guiAlpha = targetAlpha;
		}
		baseID = 4;
		var color = gui.color;
		color.a = guiAlpha;
		gui.color = color;
		// Code 10 shows the idle texture at index 4, so textures needs at least five entries.
		if (inputID == 10) {
			gui.texture = textures[baseID];
		}
		else {
			gui.texture = textures[inputID];
		}
	}
	
	public virtual void Main () {
	}
	
	public RemoteRotateControl () {
		inputID = 10;
		targetAlpha = 0.5f;
		baseID = 4;
	}
	
}

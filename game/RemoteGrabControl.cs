/*
 * Turns touches on a square pad into one of four quadrant codes, which the shared RemoteControl
 * forwards as grabID. Start scales the pad from a 480-pixel-wide layout, pins it to the right
 * screen edge and records its center. Each Update reads the touches, stores the code, fades the
 * pad in to its authored alpha and shows the matching texture.
 */
using UnityEngine;

[System.Serializable]
public class RemoteGrabControl : MonoBehaviour {
	
	public int inputID;
	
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
		inset = gui.pixelInset;
		// Sets x so the pad's right edge meets the screen's right edge; y keeps its authored
		// value.
		inset.x = Screen.width - gui.pixelInset.width;
		gui.pixelInset = inset;
		defaultRect = gui.pixelInset;
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		targetAlpha = gui.color.a;
	}
	
	/// <summary>
	/// Left-below gives 2, left-above 0, right-below 3 and right-above 1. When no touch hits, the
	/// result is 10, and when several touches hit, the last one wins. A touch exactly on the center
	/// counts as right-above, 1.
	/// </summary>
	public virtual int GetGrabID () {
		inputID = 10;
		foreach (Touch touch in Input.touches) {
			if (gui.HitTest(touch.position)) {
				if (touch.position.x < guiCenter.x) {
					if (touch.position.y < guiCenter.y) {
						inputID = 2;
					}
					else {
						inputID = 0;
					}
				}
				else {
					if (touch.position.y < guiCenter.y) {
						inputID = 3;
					}
					else {
						inputID = 1;
					}
				}
			}
		}
		return inputID;
	}
	
	public virtual void Update () {
		GetGrabID();
		remoteControl.grabID = inputID;
		guiTexture.enabled = true;
		// Alpha rises by 0.066 per frame and is capped at targetAlpha; starting from 0 with a
		// target of 0.5, it reaches 0.462 after seven frames and is capped on the eighth.
		guiAlpha += 0.066f;
		if (guiAlpha > targetAlpha) {
			guiAlpha = targetAlpha;
		}
		baseID = 4;
		var color = gui.color;
		color.a = guiAlpha;
		gui.color = color;
		// textures needs at least five entries: 0 to 3 for the quadrants and 4 for the idle pad.
		if (inputID == 10) {
			gui.texture = textures[baseID];
		}
		else {
			gui.texture = textures[inputID];
		}
	}
	
	public virtual void Main () {
	}
	
	public RemoteGrabControl () {
		inputID = 10;
		targetAlpha = 0.5f;
		baseID = 4;
	}
	
}

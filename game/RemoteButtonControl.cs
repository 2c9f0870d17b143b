/*
 * Drives the phone's single on-screen button. Each frame it checks whether any touch lands on its
 * GUITexture and reports the result to the shared RemoteControl as buttonState. It then shows the
 * texture that RemoteControl picks through buttonID. At start the button is scaled from a
 * 480-pixel-wide layout, and it is drawn fully opaque while pressed and at its authored alpha
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
public class RemoteButtonControl : MonoBehaviour {
	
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
		// Rect is a struct, so pixelInset hands back a copy and each edited copy must be assigned
		// back. Every field, x and y included, is multiplied by Screen.width / 480; on a
		// 960-pixel-wide screen a 64-pixel button becomes 128.
		var inset = gui.pixelInset;
		inset.width = gui.pixelInset.width * (Screen.width / 480f);
		gui.pixelInset = inset;
		inset = gui.pixelInset;
		inset.height = gui.pixelInset.height * (Screen.width / 480f);
		gui.pixelInset = inset;
		inset = gui.pixelInset;
		inset.x = gui.pixelInset.x * (Screen.width / 480f);
		gui.pixelInset = inset;
		inset = gui.pixelInset;
		inset.y = gui.pixelInset.y * (Screen.width / 480f);
		gui.pixelInset = inset;
		defaultRect = gui.pixelInset;
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		targetAlpha = gui.color.a;
	}
	
	/// <summary>
	/// Sets inputID to 1 if any current touch hits the button and to 0 otherwise, then returns it;
	/// Update reads the field.
	/// </summary>
	public virtual int GetID () {
		inputID = 0;
		foreach (Touch touch in Input.touches) {
			if (gui.HitTest(touch.position)) {
				inputID = 1;
			}
		}
		return inputID;
	}
	
	public virtual void Update () {
		GetID();
		// buttonID indexes textures, so the array needs an entry for every ID RemoteControl can
		// set, 0 and 1.
		gui.texture = textures[remoteControl.buttonID];
		remoteControl.buttonState = inputID;
		if (inputID == 0) {
			var color = gui.color;
			color.a = targetAlpha;
			gui.color = color;
		}
		else {
			var color = gui.color;
			color.a = 1f;
			gui.color = color;
		}
	}
	
	public virtual void Main () {
	}
	
	public RemoteButtonControl () {
		inputID = 10;
		targetAlpha = 0.5f;
		baseID = 4;
	}
	
}

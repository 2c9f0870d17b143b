/*
 * Shows a four-way rotate pad that reports which side of it a touch falls on, but only once the
 * rider has been airborne or grabbing for more than 40 air counts; otherwise it fades to a dim
 * idle image. Start caches the scene objects and the pad's design inset, and UpdateUI scales that
 * inset to the screen and derives the pad centre. A once-a-second check reruns UpdateUI whenever
 * the device orientation changes. GetRotateID writes inputID from touches, and Update resets it
 * outside long jumps, then picks the texture from it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RotateControl : MonoBehaviour
{
	/// <summary>
	/// 10 means no direction; 0 to 3 are up, down, right and left and double as indices into
	/// textures.
	/// </summary>
	private int inputID = 10;
	public Texture2D[] textures;
	
	private GUITexture gui;
	private Rect defaultRect;
	private Vector2 guiTouchOffset;
	private Vector2 guiCenter;
	private float guiAlpha;
	private float targetAlpha = 0.5f;
	/// <summary>
	/// Texture index for the idle pad: 4 during a long jump, 5 otherwise.
	/// </summary>
	private int baseID = 4;
	
	private GameControl gameControl;
	private Boarder myBoarder;
	
	private Rect origRect;
	private DeviceOrientation lastOrientation;
	
	public virtual void  Awake ()
	{
		useGUILayout = false;
	}
	
	public virtual void  Start ()
	{
		gameControl = (GameControl) FindObjectOfType(typeof(GameControl));
		myBoarder = (Boarder) FindObjectOfType(typeof(Boarder));
		
		gui = (GUITexture) GetComponent(typeof(GUITexture));
		
		// The design-size inset is kept so each rescale starts from it instead of compounding
		// earlier scaling.
		origRect = gui.pixelInset;
		
		UpdateUI();
		
		// The texture's starting alpha becomes the ceiling for the fade-in.
		targetAlpha = gui.color.a;
		
		InvokeRepeating("CheckOrientationChange",1f,1f);
	}
	
	public virtual void  CheckOrientationChange ()
	{
		if (Input.deviceOrientation != lastOrientation) {
			lastOrientation = Input.deviceOrientation;
			UpdateUI();
		}
	}
	
	public virtual void  UpdateUI ()
	{
		gui.pixelInset = origRect;
		Rect inset = gui.pixelInset;
		// Both sides scale by screen width over 480, so a 100-pixel pad is 200 pixels wide on a
		// 960-pixel screen.
		inset.width = origRect.width * (Screen.width / 480.0f);
		inset.height = origRect.height * (Screen.width / 480.0f);
		
		// On screens taller than 640 the pad moves up by 100 scaled by height over 640 (200 at
		// 1280 high) and shrinks to 80%.
		if (Screen.height > 640) {
			inset.y = inset.y + (100 * (Screen.height / 640.0f));
			inset.width = inset.width * 0.8f;
			inset.height = inset.height * 0.8f;
		}
		gui.pixelInset = inset;
		
		defaultRect = gui.pixelInset;
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		// GetRotateID measures touch angles from this centre.
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
	}
	
	public virtual int GetRotateID ()
	{
		inputID = 10;
		
		Vector3 touchOffset;
		Vector3 up = new Vector3(0,1,0);
		float angle = 0;
		
		// Every touch inside the pad overwrites inputID, so the last one listed wins; with none it
		// stays 10.
		foreach(Touch touch in Input.touches) {
			if (gui.HitTest(touch.position)) {
				touchOffset = new Vector3(touch.position.x-guiCenter.x, touch.position.y-guiCenter.y, 0);
				// Angle from straight up, 0 to 180: under 45 is up, over 135 is down, and anything
				// between is split into right or left by x.
				angle = Vector3.Angle(touchOffset, up);
				
				if (angle < 45) {
					inputID = 0;					
				}
				else if (angle > 135) {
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
		
		return inputID;
	}
	
	public virtual void  Update ()
	{
		if (gameControl.remoteControl.status == "screen") {
			GetComponent<GUITexture>().enabled = false;
		}
		else {
			if (eInput.controlType == "touch") {
				if (gameControl.status == 1) {
					GetComponent<GUITexture>().enabled = true;
				
					if (myBoarder.myAction == "inair" || myBoarder.myAction == "grab") {
						if (myBoarder.myAirCount > 40) {
							// Fades in at 2 alpha per second up to targetAlpha; the fade-outs stop
							// at 0.1.
							guiAlpha = guiAlpha + (Time.deltaTime * 2);
							if (guiAlpha > targetAlpha) {
								guiAlpha = targetAlpha;
							}
							baseID = 4;
						}
						else {
							// Clearing inputID makes the idle texture show even if a touch was
							// read this frame.
							inputID = 10;
							guiAlpha = guiAlpha - (Time.deltaTime * 2);
							if (guiAlpha < 0.1f) {
								guiAlpha = 0.1f;
							}
							baseID = 5;
						}
					}
					else {
						inputID = 10;
						guiAlpha = guiAlpha - (Time.deltaTime * 2);
						if (guiAlpha < 0.1f) {
							guiAlpha = 0.1f;
						}
						baseID = 5;
					}
				}
				else {
					GetComponent<GUITexture>().enabled = false;
					guiAlpha = guiAlpha - (Time.deltaTime * 2);
					
					if (guiAlpha < 0.1f) {
						guiAlpha = 0.1f;
					}
				}
				
				Color guiColor = gui.color;
				guiColor.a = guiAlpha;
				gui.color = guiColor;
				// With no direction the idle texture is shown, otherwise the texture for the
				// touched side.
				if (inputID == 10) {
					gui.texture = textures[baseID];
				}
				else {
					gui.texture = textures[inputID];
				}
			}
			else {
				GetComponent<GUITexture>().enabled = false;
			}
		}
	}
}

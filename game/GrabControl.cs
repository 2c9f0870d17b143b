/*
 * Drives one touch button split into four grab quadrants, placed at the right edge of the screen
 * and faded in once the boarder has been airborne long enough. Start caches GameControl, Boarder
 * and the GUITexture, lays out the button, and then rechecks device orientation every second.
 * GetGrabID maps the current touches to a grab, and Update chooses the texture and alpha from that
 * result and the boarder's state.
 */
using System;
using UnityEngine;

//	Type:
//		0: left hand grab
//		1: right hand grab
//		2: left leg grab
//		3: right leg grab
//		4: show movement controller
//		5: hide movement controller
//

public class GrabControl : MonoBehaviour
{
	/// <summary>
	/// Holds the last grab found by GetGrabID, 0 to 3, or 10 when no grab is pressed; Update uses
	/// it directly as an index into textures.
	/// </summary>
	public	int			inputID;	// 0, 1, 2, 3

	public	Texture2D[]	textures;

	private GUITexture 		gui;
	private Rect			defaultRect;
	private Vector2 		guiTouchOffset;
	private Vector2 		guiCenter;
	
	private	float			guiAlpha;
	private float 			targetAlpha;

	private	int				baseID;
	
	private GameControl		gameControl;
	private Boarder			myBoarder;
	private	bool			isPad3;

	private Rect		origRect;
	private	DeviceOrientation	lastOrientation;
	
	public GrabControl(){
		inputID 		= 10;
		targetAlpha 	= 0.5f;
		baseID 			= 4;
	}


	public virtual void Awake (){
		useGUILayout = false;
	}
	// Use this for initialization
	public virtual void  Start (){
		

		gameControl		= (GameControl)FindObjectOfType(typeof(GameControl));
		myBoarder		= (Boarder)FindObjectOfType(typeof(Boarder));
		gui				= (GUITexture)GetComponent(typeof(GUITexture));
		origRect		= gui.pixelInset;		// save original pixelInset dimensions

		UpdateUI();
		
		// Overrides the constructor's 0.5 so the fade tops out at the alpha set on the texture
		// itself.
		targetAlpha 	= gui.color.a;
		
		InvokeRepeating("CheckOrientationChange", 1, 1.0f);
		
		
	}
	
	
	public virtual void CheckOrientationChange(){

		if (Input.deviceOrientation != lastOrientation){				// only update if orientation changes
			lastOrientation	= Input.deviceOrientation;
			UpdateUI();
		}
			
	}
	
	public virtual void UpdateUI(){
		
		
		// Restarts from the saved inset so repeated orientation updates do not compound the
		// scaling.
		gui.pixelInset = origRect;
		
		// Scales against a 480-pixel-wide layout: on a 960-wide screen a 64-pixel button becomes
		// 128.
		Rect inset = gui.pixelInset;
		inset.width = origRect.width * (Screen.width / 480f);
		inset.height = origRect.height * (Screen.width / 480f);	// scale it to screen proportions

		if (Screen.height > 640){					// ipads
			// On a 768-high screen this lifts the button by 120 pixels, then shrinks it to 80
			// percent.
			inset.y = inset.y + (100 * (Screen.height / 640f));
			inset.width = inset.width * 0.8f;
			inset.height = inset.height * 0.8f;
		}
		
		inset.x = (Screen.width) - inset.width;
		gui.pixelInset = inset;


		defaultRect = gui.pixelInset;			// start as rect, touch is targetted in Input
		
		guiTouchOffset.x = defaultRect.width * 0.5f;		// for hit testing
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;

		
	}
	

	
	// input -1 for mouse, touchID for touch
	
	public virtual int GetGrabID()	//function must be public	 
	{

		inputID = 10;
		// Each hitting touch overwrites the result, so the last touch in the list wins. Below and
		// left of centre gives 2, above-left 0, below-right 3 and above-right 1.
		foreach (Touch touch in Input.touches) {				// cycle thru touches
			if (gui.HitTest(touch.position))					// returns true when gui is bit by touch.position
			
				if (touch.position.x < guiCenter.x){
				
					if (touch.position.y < guiCenter.y)	
						inputID = 2;	
					else
						inputID = 0;	
					
				}
				else {
					if (touch.position.y < guiCenter.y)	
						inputID = 3;	
					else
						inputID = 1;										
				}
			}
			
		return inputID;
	}
	
	// Update is called once per frame
	 public virtual void Update (){


		if (gameControl.remoteControl.status == "screen")
			gui.guiTexture.enabled		= false;			// never on if only screen remote control
		else if (eInput.controlType != "touch")
			gui.guiTexture.enabled		= false;			// only show it when touch controlling
		else {
		
			if (gameControl.status == 1){

				gui.guiTexture.enabled 	= true;
				
				if (myBoarder.myAction == "inair" || myBoarder.myAction == "grab"){
					if (myBoarder.myAirCount > 40){

						// Fades in at two alpha units per second up to targetAlpha, but only after
						// more than 40 air counts, so short hops leave the button at its faded
						// level.
						guiAlpha += Time.deltaTime * 2;
						if (guiAlpha > targetAlpha)
							guiAlpha = targetAlpha;
							
						baseID = 4;

					}

				}
				else {
					inputID = 10;
					guiAlpha -= Time.deltaTime * 2;
					if (guiAlpha < 0.1f)
						guiAlpha = 0.1f;
						
					baseID = 5;
				}
				
					
			}
			else {
				gui.guiTexture.enabled			= false;
				
				guiAlpha -= Time.deltaTime * 2;
				if (guiAlpha < 0.1f)
					guiAlpha = 0.1f;
				
			}
			
			
			Color guiColor = gui.color;
			guiColor.a = guiAlpha;
			gui.color = guiColor;
			
			if (inputID == 10)
				gui.texture = textures[baseID];
			else
				gui.texture = textures[inputID];
				
				
			
		}
		
	}
}

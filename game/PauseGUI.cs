/*
 * Shows a pause button while GameControl's status is 1. When a touch or a held left mouse button
 * lands on it, it sets the menu to pause and the status to 0, which hides the button from the next
 * frame on.
 */
using UnityEngine;


public class PauseGUI : MonoBehaviour
{
	private GameControl 	gameControl;
	private GUITexture 		gui;	

	
	public virtual void Awake (){
		useGUILayout = false;
	}

	// Use this for initialization
	public virtual void  Start (){
		gameControl		= (GameControl)FindObjectOfType(typeof(GameControl));
		gui				= (GUITexture)GetComponent(typeof(GUITexture));

		if (gameControl.retinaDisplay){
			// Doubles the position as well as the size so the button keeps the same place on a
			// double-resolution screen.
			Rect inset		= gui.pixelInset;
			inset.width		= inset.width * 2;
			inset.height	= inset.height * 2;
			inset.x			= inset.x * 2;
			inset.y			= inset.y * 2;
			gui.pixelInset	= inset;

		}			// adjust everything for retina display
	}
	
	// Update is called once per frame
	 public virtual void Update (){

		
		if (gameControl.status == 1){
			gui.guiTexture.enabled 	= true;
			
			foreach (Touch touch in Input.touches) {

				if (gui.HitTest(touch.position)){
				
					gameControl.menu	= "pause";
					gameControl.status	= 0;
				
					break;			// gets out of loop
				
				}
					
			}	


			if (Input.GetMouseButton(0) && gui.HitTest(Input.mousePosition)){
			
				gameControl.menu	= "pause";
				gameControl.status	= 0;
		
			}
			
		
		
		}
		else
			gui.guiTexture.enabled			= false;
		
		

		
	}
}

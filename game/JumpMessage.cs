/*
 * Shows the Boarder's jump message in upper case while gameControl.status is 1, or the tutorial
 * hint while hintCounter is above zero, and blanks it once it has stayed unchanged for more than 3
 * seconds. Start scales the text and the optional base texture for retina displays and moves both
 * down on Android without pro. The base texture is visible only while the text is shown and
 * non-empty.
 */
using UnityEngine;

public class JumpMessage : MonoBehaviour
{
	public Font bigFont ;
	public GUITexture jumpBaseGUI ;
	private string myLastText = "Jump" ;
	private float sameTimer ;
	private GameControl gameControl ;
	private Boarder boarder ;

	//
	// SCRIPT
	//
	public virtual void Awake() 
	{
		useGUILayout = false;
	}
	
	public virtual void Start () 												// Use this for initialization
	{
		gameControl = (GameControl) Object.FindObjectOfType(typeof(GameControl)) ;

		if(gameControl.retinaDisplay) 
		{
			guiText.font = bigFont ;
			guiText.pixelOffset = guiText.pixelOffset * 2 ;
			if(jumpBaseGUI) 
			{
				Rect inset = jumpBaseGUI.pixelInset ;
				inset.width *= 2 ;
				inset.height *= 2 ;
				inset.x *= 2 ;
				inset.y *= 2 ;
				jumpBaseGUI.pixelInset = inset ;
			}
		}

		if(gameControl.android && !gameControl.pro) 
		{		// Move down 55 pixels if watermarked
			// The shift scales with screen height against 320 pixels, so a 640-pixel screen gives
			// 2 and moves both 110 pixels down.
			var screenScale = Screen.height / 320.0f ;
			Vector2 pixelOffset = guiText.pixelOffset ;
			pixelOffset.y = pixelOffset.y - 55 * screenScale ;
			guiText.pixelOffset = pixelOffset ;
			if(jumpBaseGUI) 
			{
				Rect baseInset = jumpBaseGUI.pixelInset ;
				baseInset.y = baseInset.y - 55 * screenScale ;
				jumpBaseGUI.pixelInset = baseInset ;
			}
		}
		
		boarder = (Boarder) Object.FindObjectOfType(typeof(Boarder));
	}
	
	public virtual void Update () 												// Update is called once per frame
	{
		if(gameControl.status == 1) 
		{
			guiText.enabled = true ;										// Show it
			string message = boarder.jumpMessage ;
			if(gameControl.hintCounter > 0) 								// in tutorial show hint
				message = gameControl.hintMessage ;

			if(myLastText != message) 
			{
				sameTimer = Time.time ;
				guiText.text = message.ToUpper() ;
				myLastText = message ;
			}
			else 
			{
				// Clearing boarder.jumpMessage makes the next frame see a change to empty, which
				// resets the timer and myLastText.
				if(Time.time - sameTimer > 3) 								// 3 seconds
				{
					guiText.text = string.Empty ;							// Clear it
					boarder.jumpMessage = string.Empty ;					// Reset message
				}
			}
		}
		else
			guiText.enabled = false ;
		
		if(jumpBaseGUI) 
		if(guiText.enabled && guiText.text != string.Empty) 
			jumpBaseGUI.enabled = true ;
		else
			jumpBaseGUI.enabled = false ;
	}
}

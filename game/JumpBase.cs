/*
 * Shows the jump-base texture only while gameControl.status is 1 and the Boarder's jumpMessage is
 * non-empty, and hides it otherwise.
 */
using UnityEngine;

public class JumpBase : MonoBehaviour
{
	private GameControl gameControl ;
	private Boarder boarder ;
	private GUITexture gui ;
	
	//
	// SCRIPT
	//
	public virtual void Awake() 
	{
		useGUILayout = false;
	}
	
	public virtual void Start () 
	{
		gameControl = (GameControl) Object.FindObjectOfType(typeof(GameControl));
		boarder = (Boarder) Object.FindObjectOfType(typeof(Boarder));

		gui = guiTexture ;

		// On retina displays the inset's size and position are doubled once at start, so an inset
		// at x 10 becomes 20.
		if(gameControl.retinaDisplay) 
		{
			Rect inset = gui.pixelInset ;
			inset.width *= 2 ;
			inset.height *= 2 ;
			inset.x *= 2 ;
			inset.y *= 2 ;
			gui.pixelInset = inset ;
		}
	}
	
	public virtual void Update () 
	{
		if(gameControl.status == 1) 
			if(boarder.jumpMessage == string.Empty)
				gui.enabled = false ;
			else
				gui.enabled = true ;
		else
			gui.enabled = false ;

	}
}

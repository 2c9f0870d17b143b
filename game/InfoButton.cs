using UnityEngine;

public class InfoButton : MonoBehaviour
{
	private GameControl gameControl ;
	
	//
	// SCRIPT
	//
	public virtual void Start () 
	{
		gameControl = (GameControl) Object.FindObjectOfType(typeof(GameControl));
	}
	
	public virtual void Update () 
	{
		// Only display while playing
		if(gameControl.status == 1)
		{
			guiTexture.enabled = true ;
			if(Input.GetButtonDown("Fire1")) 
			{
				if(Input.mousePosition.x < 40) 		// Allow access to touch the jump button
				if(Input.mousePosition.y > 280) 	// to the left of the jump button
				{
					gameControl.menu = "pause" ;
					gameControl.status = 0 ;
				}
			}
		}
		else
			guiTexture.enabled = false ;

	}
}

/*
 * Each frame writes one digit per item of the open grabs, boards or outfits menu to a TextMesh,
 * with "1" at the selected index and "0" elsewhere. With 4 boards and boardID 2 the text is
 * "0010".
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShowPage : MonoBehaviour
{
	private GameControl gameControl;
	private MenuControl menuControl;
	private string lastMenu = "none";
	private TextMesh myTextMesh;
	
	public virtual void  Awake ()
	{
		useGUILayout = false;
		// Takes whichever TextMesh the scene search returns first.
		myTextMesh = (TextMesh) GameObject.FindObjectOfType(typeof(TextMesh));
	}
	
	public virtual void  Start ()
	{
		gameControl = (GameControl) FindObjectOfType(typeof(GameControl));
		menuControl = (MenuControl) FindObjectOfType(typeof(MenuControl));
	}
	
	public virtual void  Update ()
	{
		int count=0;
		int id=0;
		string myText = string.Empty;
		string myText2 = string.Empty;
		
		// Any other menu leaves count at 0, so the text becomes empty.
		if (gameControl.menu == "grabs") {
			count = gameControl.grabs.Length;
			id = menuControl.grabID;
		}
		else if (gameControl.menu == "boards") {
			count = gameControl.boards.Length;
			id = menuControl.boardID;
		}
		else if (gameControl.menu == "outfits") {
			count = gameControl.outfits.Length;
			id = menuControl.outfitID;
		}		
		
		for (int i=0;i<count;i++) {
			myText2 = myText2 + "0";
			
			// An id outside 0 to count-1 matches nothing, so every digit is "0".
			if (i == id) {
				myText = myText + "1";
			}
			else {
				myText = myText + "0";
			}
		}
		
		myTextMesh.text = myText;
	}
	
}

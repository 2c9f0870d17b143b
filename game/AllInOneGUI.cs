/*
 * Builds the in-game score readout and a separate timer text from GameControl each frame, showing
 * them only while its status is 1 and hiding both otherwise. Start finds GameControl once, so it
 * must exist in the scene before Update runs. Update assembles best score, mission score and a
 * mission line, and plays this object's audio once when the mission goal is reached, latched by
 * missionComplete.
 */
using System;
using UnityEngine;

public class AllInOneGUI : MonoBehaviour
{
	public GUIText timeGUI;

	private GameControl 	gameControl;
	/// <summary>
	/// Latches after the first completion sound so it plays only once per scene load; nothing here
	/// resets it.
	/// </summary>
	private bool			missionComplete;
	public	Font			bigFont;

	// Use this for initialization
	public virtual void  Awake (){
		useGUILayout = false;

	}
	// Use this for initialization
	public virtual void  Start (){
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));

		if (gameControl.retinaDisplay) {
			guiText.font = bigFont;
			guiText.pixelOffset	= guiText.pixelOffset * 2;			// adjust everything for retina display
		}


		if (timeGUI) {
			// Pins the timer to the left edge and 70 percent of the way up the screen, in viewport
			// units.
			Vector3 timePosition = timeGUI.transform.position;
			timePosition.x = 0;
			timeGUI.transform.position = timePosition;
			timePosition = timeGUI.transform.position;
			timePosition.y = 0.7f;
			timeGUI.transform.position = timePosition;
		}

		MissionControl thisMission = (MissionControl)FindObjectOfType(typeof(MissionControl));
		if (!thisMission)
			Debug.Log("No start mission!");
	}

	// Update is called once per frame
	public virtual void  Update (){

		if (gameControl.status == 1){
			guiText.enabled			= true;
			
			if (timeGUI)
				timeGUI.enabled			= true;
			

			string thisScore = ""+gameControl.bestScore;
			thisScore += "\n"+gameControl.missionScore;	

			if (gameControl.showLetters){
				// Clamped so extra pickups never index past the word; for the word snow with 2
				// pickups this gives SN-- after ToUpper.
				int lettersGot 			= Mathf.Clamp(gameControl.missionPickups, 0, gameControl.missionWord.Length);
				string mysteryWord		= "----------";
				int lettersLeft			= gameControl.missionWord.Length - lettersGot;
			
				if (lettersLeft == 0 && !missionComplete){
					if(!gameControl.soundfxOff)
						audio.Play();
						
					missionComplete = true;
				}
			
				thisScore += "\n" + gameControl.missionWord.Substring(0, lettersGot);
			
				thisScore += mysteryWord.Substring(0, lettersLeft);	
				
				thisScore = thisScore.ToUpper();
			
			} 
			else { // "tricks mode"
				if (gameControl.targetPickups == 0)
					if (gameControl.targetScore == 0)
						thisScore += "\nFREE";
					else if (gameControl.missionScore >= gameControl.targetScore){
						if (!missionComplete){
							if(!gameControl.soundfxOff)
								audio.Play();
								
							missionComplete = true;
						}
						
						thisScore += "\n" + "PASS";
					}
					else 
						thisScore += "\n" + gameControl.targetScore;
				else
					if (gameControl.missionPickups >= gameControl.targetPickups){
					
						if (!missionComplete){
							if(!gameControl.soundfxOff)
								audio.Play();
								
							missionComplete = true;
						}
						
						thisScore += "\n" + "PASS";
						
					}
					else 
						thisScore += "\n" + gameControl.missionPickups + "/" + gameControl.targetPickups;
			}		
				guiText.text = thisScore;
			
				if (timeGUI)
					timeGUI.text = formatTime(gameControl.gameClock);

		}
		else {
			guiText.enabled			= false;
			if (timeGUI)
				timeGUI.enabled			= false;

		}


	}



	
	 public virtual string formatTime(float whichTime) {
		string thisTime = "0.0";
		// Truncates rather than rounds to one decimal: 12.37 becomes 12.3. A whole value such as
		// 12.04 becomes 12, which prints with no decimal, so .0 is appended to keep the format
		// fixed.
		float truncatedTime = Mathf.Floor(whichTime * 10) / 10;

		if (truncatedTime == Mathf.Floor(truncatedTime))
			thisTime = "" + truncatedTime + ".0";
		else
			thisTime = "" + truncatedTime;
			

		return thisTime;
	}
}

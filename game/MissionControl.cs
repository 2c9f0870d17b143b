/*
 * Sets up a mission when the scene starts, using the values set on this component. It finds the
 * shared GameControl; if there is none, it loads level 0 and removes itself. Otherwise it writes
 * the mission brief, hint text, bonus multiplier or bonus grab, clock and targets into
 * GameControl. A bonus entry in GameControl's per-mission arrays replaces the component's own
 * bonusID and bonusType. startMission is called before targetPickups and targetScore are assigned.
 */
using UnityEngine;

public class MissionControl : MonoBehaviour {
	
	public string startMenu;

	public string hint;
	public string bonusType;
	public int bonusID;
	
	public float clock;
	
	public int score;
	public int pickups;
	public string pickupName;
	public string pickupAction	= "Collect";

	public string missionWord	= "crazy";
	
	public int goldScore		= 10000;
	public int silverScore		= 5000;
	public int bronzeScore		= 2000;
	
	void Start() {
		// With no GameControl the code loads level 0 and destroys this component. The return stops
		// the rest of Start, which uses gameControl on every line.
		GameControl gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		
		if (gameControl)
			gameControl.menu			= startMenu;
		else {
			Application.LoadLevel(0);
			Destroy(this);
			return;
		}

		Camera.main.farClipPlane		*= 3;
		
		// In letters mode the pickup target is the word length, so "crazy" needs 5 pickups
		// whatever the pickups field holds.
		if (pickupName == "letters") {
			gameControl.showLetters	= true;	
			gameControl.missionWord	= missionWord;				
			pickups					= missionWord.Length;
		}
		else
			gameControl.showLetters	= false;		
		
		string brief			= "Mission " + (gameControl.activeMission + 1) + "\n\n";

		if (score > 0)
			brief					+= "Score over " + score + " points";

		if (pickups > 0)
			brief					+= (score > 0 ? "\n" : "") + pickupAction + " " + pickups + " " + pickupName;

		// A zero clock means free ride: the brief built above is replaced entirely, and the mac
		// flag picks the finishing instruction.
		if (clock == 0) {
			if (gameControl.mac)
				brief				= "FREE RIDE\n\nScore = best jump\nPress ESC to finish run";
			else
				brief				= "FREE RIDE\n\nScore = best jump\nTouch pause to finish run";
		}

		gameControl.missionBrief = brief;
		
		// The override applies only when GameControl's bonusID array has an entry for this mission
		// index. bonusType is read at the same index, so it needs at least as many entries.
		if (gameControl.bonusID.Length > gameControl.activeMission) {		
			bonusID					= gameControl.bonusID[gameControl.activeMission];
			bonusType				= gameControl.bonusType[gameControl.activeMission];
		}
		
		if (bonusType == "grab")
			gameControl.hintMessage	= "hint\n" + gameControl.grabNames[bonusID] + "\n" + bonusType;
		else
			gameControl.hintMessage	= "hint\n" + gameControl.outfitNames[bonusID] + "\n" + bonusType;
																
		gameControl.bonusStartMultiplier	= 1;
		gameControl.bonusGrab				= string.Empty;

		// A board or outfit bonus doubles the start multiplier only when the player already uses
		// the matching item. A grab bonus instead names the grab to perform.
		if (bonusType == "board") {
			if (gameControl.activeBoard == bonusID)
				gameControl.bonusStartMultiplier		= 2;
		}
		else if (bonusType == "dude") {
			if (gameControl.activeOutfit == bonusID)
				gameControl.bonusStartMultiplier		= 2;
		}
		else if (bonusType == "grab")
			gameControl.bonusGrab						= gameControl.grabNames[bonusID];		
			
		if ((gameControl.activeBoard == 12) || (gameControl.activeOutfit == 12))
			gameControl.bonusStartMultiplier			= 2;
		
		if (clock != 0) {
			gameControl.clock		= true;
			gameControl.gameClock	= clock;
		}
		else {
			gameControl.clock		= false;
			gameControl.gameClock	= 0;
		}
		
		gameControl.startMission();
		gameControl.targetPickups	= pickups;
		gameControl.targetScore		= score;		
	}
}

/*
 * Keeps the player's saved progress for the current game slot as one newline-separated string in
 * PlayerPrefs and loads it into the scene's GameControl arrays. Start finds GameControl, sets up
 * the key prefix and then reads the slot. ReadPrefs parses the string into tokens, missions,
 * scores, medals, boards, outfits and grabs, or falls back to ResetPrefs when nothing is stored.
 * WritePrefs writes the same layout back under filePath, so ReadSlot or WriteSlot must set
 * filePath first. UnlockPrefs fills the same fields in memory only.
 */
using UnityEngine;
using System;

[Serializable]
public class GamePrefs : MonoBehaviour {
	/// <summary>
	/// Prefix for the PlayerPrefs key; FindDocPath leaves it empty, so slot 2 reads and writes the
	/// key "/snowprefs2.txt".
	/// </summary>
	string docPath=string.Empty;
	string filePath;
	string fileSlotPath;
	GameControl gameControl;
	int tempLength;
	string[] tempFile;

	public virtual void Awake () {
	}

	public virtual void Start () {
		// GameControl must be found before FindDocPath and ReadSlot, since both return at once
		// without it.
		gameControl=(GameControl)FindObjectOfType(typeof(GameControl));

		FindDocPath();
		ReadSlot();
	}

	public virtual void FindDocPath () {
		if(!gameControl) return;
		string NewPath=docPath+("/snowprefs"+gameControl.gameSlot+".txt");
		string OldPath="/snowprefs"+gameControl.gameSlot+".txt";
		// Copies the value stored under the prefixed key to the bare key only when the bare key is
		// still empty, then blanks the prefixed key.
		if(PlayerPrefs.GetString(NewPath,string.Empty)!=string.Empty&&PlayerPrefs.GetString(OldPath,string.Empty)==string.Empty) {
			PlayerPrefs.SetString(OldPath,PlayerPrefs.GetString(NewPath,string.Empty));
			PlayerPrefs.SetString(NewPath,string.Empty);
		}
		docPath=string.Empty;
		fileSlotPath=docPath+"/gameslot.txt";

	}

	public virtual void ReadSlot () {
		if(!gameControl) return;
		gameControl.jumpCamOff=true;
		filePath=docPath+("/snowprefs"+gameControl.gameSlot+".txt");
		ReadPrefs();
	}

	/// <summary>
	/// Only recomputes filePath; after gameSlot changes, call this before WritePrefs so the save
	/// goes to the new slot's key.
	/// </summary>
	public virtual void WriteSlot () {
		filePath=docPath+("/snowprefs"+gameControl.gameSlot+".txt");
	}

	public virtual void ReadPrefs () {
		string tempString=PlayerPrefs.GetString(filePath,string.Empty);

		// A missing or empty string takes the ResetPrefs path, which fills in defaults and saves
		// them at once.
		if(tempString!=string.Empty) {
			int itemID=0;
			string itemArea=string.Empty;
			// The layout is a header line such as ":boards:" followed by one integer per line for
			// that section.
			tempFile=tempString.Split('\n');
			foreach(string line in tempFile) {
				if(line==":tokens:") {
					itemArea="tokens";
					// Each header resets itemID, so a value's array index is its position within
					// its own section.
					itemID=0;
				}
				else if(line==":missions:") {
					itemArea="missions";
					itemID=0;
				}
				else if(line==":scores:") {
					itemArea="scores";
					itemID=0;
				}
				else if(line==":medals:") {
					itemArea="medals";
					itemID=0;
				}
				else if(line==":boards:") {
					itemArea="boards";
					itemID=0;
				}
				else if(line==":outfits:") {
					itemArea="outfits";
					itemID=0;
				}
				else if(line==":grabs:") {
					itemArea="grabs";
					itemID=0;
				}
				else {
					// Every line in the tokens section overwrites tokens, so the last one wins;
					// int.Parse throws on any line that is not a number.
					if(itemArea=="tokens") gameControl.tokens=int.Parse(line);
					else if(itemArea=="missions") {
						if(itemID<gameControl.missions.Length) gameControl.missions[itemID]=int.Parse(line);
					}
					else if(itemArea=="scores") gameControl.scores[itemID]=int.Parse(line);
					else if(itemArea=="medals") gameControl.medals[itemID]=int.Parse(line);
					else if(itemArea=="boards") {
						if(itemID<gameControl.boards.Length) {
							gameControl.boards[itemID]=int.Parse(line);
							// A value of 10 marks the equipped item; for ":boards:\n1\n10\n0",
							// boards becomes [1,10,0] and activeBoard becomes 1.
							if(gameControl.boards[itemID]==10) gameControl.activeBoard=itemID;
						}
					}
					else if(itemArea=="outfits") {
						if(itemID<gameControl.outfits.Length) {
							gameControl.outfits[itemID]=int.Parse(line);
							if(gameControl.outfits[itemID]==10) gameControl.activeOutfit=itemID;
						}
					}
					else if(itemArea=="grabs") {
						// Empty lines are skipped but still use up an index, because itemID is
						// incremented below regardless.
						if(itemID<gameControl.grabs.Length&&line!=string.Empty) {
							gameControl.grabs[itemID]=int.Parse(line);
						}
					}
					itemID++;
				}
			}
		}
		else ResetPrefs();

		// Runs after both loading and resetting, so allGold always matches the arrays now held.
		gameControl.allGold=gameControl.checkGold();
	}

	/// <summary>
	/// Emits the sections in the same order and format ReadPrefs parses, writing every element of
	/// each array; tokens 5 and missions [1,0] start ":tokens:\n5\n:missions:\n1\n0".
	/// </summary>
	public virtual void WritePrefs () {
		string tempString=string.Empty;
		tempString+=":tokens:";
		tempString+="\n"+gameControl.tokens.ToString();
		tempString+="\n"+":missions:";

		int missionIndex=0;
		int[] missionValues=gameControl.missions;
		int missionCount=missionValues.Length;
		for(missionIndex=0;missionIndex<missionCount;missionIndex++) {tempString+="\n"+missionValues[missionIndex].ToString();}
		tempString+="\n"+":scores:";

		int scoreIndex=0;
		int[] scoreValues=gameControl.scores;
		int scoreCount=scoreValues.Length;
		for(scoreIndex=0;scoreIndex<scoreCount;scoreIndex++) {tempString+="\n"+scoreValues[scoreIndex].ToString();}
		tempString+="\n"+":medals:";

		int medalIndex=0;
		int[] medalValues=gameControl.medals;
		int medalCount=medalValues.Length;
		for(medalIndex=0;medalIndex<medalCount;medalIndex++) {tempString+="\n"+medalValues[medalIndex].ToString();}
		tempString+="\n"+":boards:";

		int boardIndex=0;
		int[] boardValues=gameControl.boards;
		int boardCount=boardValues.Length;
		for(boardIndex=0;boardIndex<boardCount;boardIndex++) {tempString+="\n"+boardValues[boardIndex].ToString();}
		tempString+="\n"+":outfits:";

		int outfitIndex=0;
		int[] outfitValues=gameControl.outfits;
		int outfitCount=outfitValues.Length;
		for(outfitIndex=0;outfitIndex<outfitCount;outfitIndex++) {tempString+="\n"+outfitValues[outfitIndex].ToString();}
		tempString+="\n"+":grabs:";

		int grabIndex=0;
		int[] grabValues=gameControl.grabs;
		int grabCount=grabValues.Length;
		for(grabIndex=0;grabIndex<grabCount;grabIndex++) {tempString+="\n"+grabValues[grabIndex].ToString();}

		PlayerPrefs.SetString(filePath,tempString);
	}

	public virtual void ResetPrefs () {
		gameControl.tokens=0;
		gameControl.allGold=false;

		// Scores and medals are sized from the missions length, so all three arrays end up the
		// same length.
		tempLength=gameControl.missions.Length;
		gameControl.missions=new int[tempLength];
		gameControl.missions[0]=1;

		gameControl.scores=new int[tempLength];
		gameControl.medals=new int[tempLength];

		//Boards

		tempLength=gameControl.boards.Length;
		gameControl.boards=new int[tempLength];

		tempLength=gameControl.outfits.Length;
		gameControl.outfits=new int[tempLength];

		// With expack1 equal to 1, every board and outfit from index 13 on is set to 1.
		if(gameControl.expack1==1) {
			for(int i=13;i<gameControl.boards.Length;i++) {
				gameControl.boards[i]=1;
				gameControl.outfits[i]=1;
			}
		}

		if(gameControl.pro) {
			gameControl.boards[0]=1;
			gameControl.outfits[0]=1;

			gameControl.activeBoard=gameControl.boards.Length-1;
			gameControl.activeOutfit=gameControl.outfits.Length-1;

		}
		else {
			gameControl.activeBoard=0;
			gameControl.activeOutfit=0;
		}

		// The equipped board and outfit get 10, the same marker ReadPrefs uses to find activeBoard
		// and activeOutfit.
		gameControl.boards[gameControl.activeBoard]=10;
		gameControl.outfits[gameControl.activeOutfit]=10;

		//Grabs

		tempLength=gameControl.grabs.Length;
		gameControl.grabs=new int[tempLength];

		// The first four grabs get 10 through 40, and activeGrabs takes the first four grabNames,
		// so each of these arrays needs at least four entries.
		gameControl.grabs[0]=10;
		gameControl.grabs[1]=20;
		gameControl.grabs[2]=30;
		gameControl.grabs[3]=40;

		gameControl.activeGrabs[0]=gameControl.grabNames[0];
		gameControl.activeGrabs[1]=gameControl.grabNames[1];
		gameControl.activeGrabs[2]=gameControl.grabNames[2];
		gameControl.activeGrabs[3]=gameControl.grabNames[3];

		// Saves the defaults under the current filePath, so the next read finds data instead of
		// resetting again.
		WritePrefs();
	}

	/// <summary>
	/// Sets 100000 tokens, every mission and medal to 1 with medal 0 at 3, index 0 equipped, the
	/// middle items at 1 and each last item at 0; nothing is saved until WritePrefs runs.
	/// </summary>
	public virtual void UnlockPrefs () {
	    gameControl.tokens=100000;
		gameControl.allGold=false;

		tempLength=gameControl.missions.Length;
	    gameControl.missions=new int[tempLength];
		for(int i=0;i<tempLength;i++) gameControl.missions[i]=1;

		gameControl.medals=new int[tempLength];
		for(int i=0;i<tempLength;i++) gameControl.medals[i]=1;
		gameControl.medals[0]=3;

		gameControl.scores=new int[tempLength];

		//Boards

	    tempLength=gameControl.boards.Length;
	    gameControl.boards=new int[tempLength];
		gameControl.boards[0]=10;
		for(int i=1;i<tempLength;i++) gameControl.boards[i]=1;
		gameControl.boards[tempLength-1]=0;

	    tempLength=gameControl.outfits.Length;
	    gameControl.outfits=new int[tempLength];
		gameControl.outfits[0]=10;
		for(int i=1;i<tempLength;i++) gameControl.outfits[i]=1;
		gameControl.outfits[tempLength-1]=0;

		//Grabs
		
		tempLength=gameControl.grabs.Length;
		gameControl.grabs=new int[tempLength];
		
		gameControl.grabs[0]=10;
		gameControl.grabs[1]=20;
		gameControl.grabs[2]=30;
		gameControl.grabs[3]=40;
		for(int i=4;i<tempLength;i++) gameControl.grabs[i]=1;
		gameControl.grabs[tempLength-1]=0;
	}
}

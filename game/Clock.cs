using UnityEngine;

public class Clock : MonoBehaviour
{
	public float gameClock = 40.0f;					// Initial time
	private string myLastTime = "40.0";				// String to use once list is complete
	private GameControl gameControl ;				// Link to the game control script

	//
	// SCRIPT
	//
	public virtual void Awake() 
	{
		useGUILayout = false;
	}
	
	public virtual void Start () 											// Use this for initialization
	{
		gameControl = (GameControl) Object.FindObjectOfType(typeof(GameControl)) ;

		MissionControl missionControl = (MissionControl) Object.FindObjectOfType(typeof(MissionControl)) ;
		if(missionControl) 
			gameClock = missionControl.clock ;
		else 
			Debug.Log("No start mission!") ;
	}
	
	public virtual void Update () 											// Update is called once per frame
	{
		gameClock -= Time.deltaTime;										// Reduce gameClock by Time.deltaTime

		if(gameClock <= 0)													// Don't allow gameClock to go negative
			gameClock = 0 ;

		if(gameControl.status == 1)											// Only when playing!
		{
			guiText.enabled = true ;										// Show the time display
			string timeToSet = formatTime(gameClock) ;						// Get the time for display
			if(myLastTime != timeToSet)										// Only format if time has changedx
			{
				guiText.text = timeToSet;									// Update the GUI text
				myLastTime = timeToSet ;									// Update last time
			}
		}
		else
			guiText.enabled = false ;										// Hide the time display
	}
	
	//
	// METHODS
	//
	public virtual string formatTime(float whichTime) 
	{
		string ret = "0.0" ;

		float truncatedTime = Mathf.Floor(whichTime*10.0f) / 10.0f ;
		
		if(truncatedTime == Mathf.Floor(truncatedTime))
			ret = string.Empty + truncatedTime + ".0" ;
		else 
			ret = string.Empty + truncatedTime ;
		
		return ret ;
	}	
}

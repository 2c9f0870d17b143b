[System.Serializable]
public class PickupGUI : UnityEngine.MonoBehaviour {
private string myLastScore;

private GameControl gameControl;

public virtual void Awake() {
useGUILayout = false;
}

public virtual void Start() {
gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
}

public PickupGUI() {
myLastScore = "0";
}

public virtual void Update() {
if(gameControl.status == 1) {
guiText.enabled = true;
string gui = null;
// Use alternate mission display options based on game control settings
if(gameControl.showLetters == true) {
var missionPickupsConstrained = UnityEngine.Mathf.Clamp(gameControl.missionPickups, 0, gameControl.missionWord.Length);
gui = gameControl.missionWord.Substring(0, missionPickupsConstrained);
}
else {
gui = gameControl.missionPickups + " of " + gameControl.targetPickups;
}
// Only refresh if the text changes from last time
if(myLastScore != gui) {
guiText.text = gui;
myLastScore = gui;
}
}
else {
guiText.enabled = false;
guiText.text = "";
myLastScore = "";
}
}

public virtual void Main() {
}
}

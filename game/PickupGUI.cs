[System.Serializable]
public class PickupGUI : UnityEngine.MonoBehaviour {
private string myLastScore;

private GameControl gameControl;

public virtual void Awake() {
useGUILayout = false;
}

public virtual void Start() {
gameControl = ((GameControl)(UnityEngine.Object.FindObjectOfType(typeof(GameControl))));
}

public PickupGUI() {
myLastScore = "0";
}

public virtual void Update() {
if(gameControl.status == 1) {
((UnityEngine.Behaviour)(((UnityEngine.Component)(this)).guiText)).enabled = true;
string gui = null;
// Use alternate mission display options based on game control settings
if(gameControl.showLetters == true) {
var missionPickupsConstrained = UnityEngine.Mathf.Clamp(gameControl.missionPickups, 0, ((int)(UnityScript.Lang.Extensions.get_length(gameControl.missionWord))));
gui = gameControl.missionWord.Substring(0, missionPickupsConstrained);
}
else {
gui = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(gameControl.missionPickups))), " of "), ((object)(gameControl.targetPickups)));
}
// Only refresh if the text changes from last time
if(myLastScore != gui) {
((UnityEngine.Component)(this)).guiText.text = gui;
myLastScore = gui;
}
}
else {
((UnityEngine.Behaviour)(((UnityEngine.Component)(this)).guiText)).enabled = false;
((UnityEngine.Component)(this)).guiText.text = "";
myLastScore = "";
}
}

public virtual void Main() {
}
}

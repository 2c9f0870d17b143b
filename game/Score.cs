[System.Serializable]
public class Score : UnityEngine.MonoBehaviour {
private string myLastScore;

private GameControl gameControl;

public virtual void Awake() {
useGUILayout = false;
}

public virtual void Start() {
gameControl = ((GameControl)(UnityEngine.Object.FindObjectOfType(typeof(GameControl))));
}

public Score() {
myLastScore = "0";
}

public virtual void Update() {
if(gameControl.status == 1) {
((UnityEngine.Behaviour)(((UnityEngine.Component)(this)).guiText)).enabled = true;
string gui = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(gameControl.missionScore)));
// Only change the text if it is different
if(myLastScore != gui) {
((UnityEngine.Component)(this)).guiText.text = gui;
myLastScore = gui;
}
}
else {
((UnityEngine.Behaviour)(((UnityEngine.Component)(this)).guiText)).enabled = false;
}
}

public virtual void Main() {
}
}

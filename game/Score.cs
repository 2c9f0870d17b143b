/// <summary>
/// Shows the mission score from the scene's GameControl in a GUI text element while its status is
/// 1, and hides the element otherwise.
/// </summary>
[System.Serializable]
public class Score : UnityEngine.MonoBehaviour {
private string myLastScore;

private GameControl gameControl;

public virtual void Awake() {
useGUILayout = false;
}

public virtual void Start() {
gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
}

public Score() {
myLastScore = "0";
}

public virtual void Update() {
if(gameControl.status == 1) {
guiText.enabled = true;
string gui = gameControl.missionScore.ToString();
// Only change the text if it is different
if(myLastScore != gui) {
guiText.text = gui;
myLastScore = gui;
}
}
else {
// myLastScore is kept, so the old score reappears unchanged when the element is shown again.
guiText.enabled = false;
}
}

public virtual void Main() {
}
}

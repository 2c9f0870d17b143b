/*
 * Moves the menu camera and turns the CrazyBoarder model depending on which menu GameControl
 * reports. The menu name picks a target transform and a facing angle. The camera drifts around its
 * starting position with device tilt or head tracking, and it turns smoothly for one second after
 * the target changes.
 */
using UnityEngine;

[System.Serializable]
public class MenuCamera : MonoBehaviour {
	public Transform[] targets;
	public int targetID;
	GameObject myPlayer;
	Vector3 myOrigin;
	GameControl gameControl;
	int changeCount=100;
	int lastTargetID;
	float targetAngle=208.0f;
	float changeTime;

	public virtual void Awake () {
		myOrigin = transform.position;
	} 

	public virtual void Start () {
		gameControl=(GameControl)FindObjectOfType(typeof(GameControl));
		myPlayer = GameObject.Find("CrazyBoarder");
		if(!gameControl.musicOff) audio.Play();
	} 

	public virtual void LateUpdate () {
		changeCount++;
		lastTargetID=targetID;

		targetAngle=208.0f;

		if(gameControl.menu=="boards"||gameControl.menu=="outfits") targetID=1;
		else if(gameControl.menu.IndexOf("instruct")!=-1||gameControl.menu=="credits"||gameControl.menu=="upsell") targetID=2;
		else if(gameControl.menu.IndexOf("grab")!=-1) {
			targetID=3;
			// In grab menus the target angle is set a little past the model's current yaw, about
			// 50 degrees per second, so the model keeps spinning.
			targetAngle=myPlayer.transform.localEulerAngles.y+(Time.deltaTime*50.0f);
		}
		else {
			if(Screen.height>=768) targetID=4;
			else {
				targetID=0;

				Vector3 playerAngles=myPlayer.transform.eulerAngles;
				playerAngles.y=208;
				myPlayer.transform.eulerAngles=playerAngles;
			}
		}

		// LerpAngle clamps t to 1, so once Time.time passes one second the yaw is set straight to
		// targetAngle on every frame.
		float yAngle = Mathf.LerpAngle(myPlayer.transform.localEulerAngles.y,targetAngle,Time.time);
		myPlayer.transform.localEulerAngles=new Vector3(0,yAngle,0);

		if(lastTargetID!=targetID) changeTime=Time.realtimeSinceStartup;

		Quaternion oldRotate=transform.rotation;

		float inputY = -Input.acceleration.y;
		float inputX = Input.acceleration.x;

		if(gameControl.device2 && HeadTrackingReceiver.lastEvent!=null && HeadTrackingReceiver.lastEvent.isTracking) {
			inputX = HeadTrackingReceiver.lastEvent.x * 4;
			inputY = HeadTrackingReceiver.lastEvent.y * 2;
		}

		// Moves a tenth of the remaining distance each frame; 1 unit away becomes 0.9 after one
		// frame.
		transform.position += (((myOrigin + new Vector3(inputX*2,inputY-0.5f,0.0f)) - transform.position)/10);
		transform.LookAt(targets[targetID]);

		// For one second after a target change, the rotation is eased from last frame's rotation
		// toward the new look rotation instead of snapping.
		if(Time.realtimeSinceStartup-changeTime<1) {
			transform.LookAt(targets[targetID]);
			Quaternion newRotate=transform.rotation;
			transform.rotation=oldRotate;
			transform.rotation=Quaternion.Slerp(transform.rotation,newRotate,Time.deltaTime*10);
		}
	}
}

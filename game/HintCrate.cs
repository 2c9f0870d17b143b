/*
 * A spinning pickup that, once Player1 comes within pickupDist, plays a sound, adds its score and
 * optionally counts a mission pickup. It then drops 2000 units out of view for 200 frames before
 * rising back and becoming collectable again.
 */
using UnityEngine;
using System;

[Serializable]
public class HintCrate : MonoBehaviour {
	public Vector3 spinVector;
	public int score;
	public int pickupDist;
	public bool missionPickup;
	public bool showHint;
	public AudioClip audioPickup;
	public bool hide;
	GameControl gameControl;
	GameObject myPlayer;
	int pickupCount;
	int ready;

	public HintCrate () {
		spinVector = new Vector3(0f,90f,0f);
		score = 1000;
		pickupDist = 5;
		missionPickup = true;
		hide = true;
		ready = 1;
	}

	public virtual void Start () {
		myPlayer = GameObject.Find("Player1");
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}

	public virtual void Update () {
		// pickupCount counts frames; when it reaches 0 after a pickup, the crate rises 2000 units
		// and can be collected again in that same frame.
		pickupCount--;
		if(pickupCount==0&&ready==0) {
			ready=1;
			if(hide) {
				Vector3 raisedPosition=transform.position;
				raisedPosition.y=transform.position.y+2000;
				transform.position=raisedPosition;
			}
		}
		else if(pickupCount>0) return;

		if(spinVector!=Vector3.zero) transform.Rotate(spinVector*Time.deltaTime);
		float dist=Vector3.Distance(transform.position,myPlayer.transform.position);

		if(dist<pickupDist) {
			audio.PlayOneShot(audioPickup);
			gameControl.updateScore(score);
			if(missionPickup) gameControl.updatePickups(1);
			pickupCount=200;
			ready=0;
			if(hide) {
				Vector3 loweredPosition=transform.position;
				loweredPosition.y=transform.position.y-2000;
				transform.position=loweredPosition;
			}
		}
	}
}

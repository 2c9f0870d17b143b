/*
 * Drives the rider model's animation each frame from the action, turn, grab and counters held on
 * the parent controller's Boarder component. Start fetches that component and puts the wipeout and
 * land clips on higher layers as play-once clips, so they override the looping poses. Update then
 * tests the controller's state in a fixed priority order and issues at most one change per frame.
 * Apart from setting the controller's action to "land", it only reads that state.
 */
using System;
using UnityEngine;

[Serializable]
public class BoarderAnimation : MonoBehaviour
{
	public GameObject parentController;

	private Boarder myBoarder;

	/// <summary>
	/// Counts Update calls and restarts at 0 while the land clip plays; the stand and turn poses
	/// only fade in once it passes 10.
	/// </summary>
	private int animLockCount;

	/// <summary>
	/// Counts down while in the air; it is set to 5 during a grab so the generic air poses wait a
	/// few frames after the grab ends.
	/// </summary>
	private int postGrabDelay;

	public virtual void Start()
	{
		myBoarder = (Boarder)parentController.GetComponent(typeof(Boarder));
		animation["wipeout"].layer = 3;
		animation["wipeout"].wrapMode = WrapMode.Once;
		animation["wipeout"].speed = 0.75f;
		animation["land"].layer = 2;
		animation["land"].wrapMode = WrapMode.Once;
		animation.Stop();
		animation.Play("stand");
	}

	public virtual void Wipeout()
	{
		animation.CrossFade("stand", 1.5f);
		animation.CrossFade("wipeout", 0.5f);
	}

	public virtual void Update()
	{
		animLockCount++;
		// While the controller's wipe counter is between 1 and 40, nothing is changed, so the
		// wipeout clip runs untouched.
		if (myBoarder.myWipeCount >= 1 && myBoarder.myWipeCount <= 40)
		{
			return;
		}
		if (myBoarder.myAction == "land")
		{
			animation.CrossFade("stand", 0.5f);
			// Rewinding before the crossfade restarts the land clip from its first frame, even if
			// it was already playing.
			animation.Rewind(myBoarder.myAction);
			animation.CrossFade(myBoarder.myAction, 0.1f);
			return;
		}
		if (animation.IsPlaying("land"))
		{
			// While land plays, the lock counter restarts, so stand cannot fade in until 10 frames
			// after the clip ends.
			if (myBoarder.myAction != "grind")
			{
				animLockCount = 0;
				myBoarder.myAction = "land";
			}
			return;
		}
		if (myBoarder.myAction == "wipeout")
		{
			animation.CrossFade("stand", 1f);
			animation.CrossFade("wipeout", 0.5f);
			return;
		}
		if (myBoarder.myAction == "stand" && animLockCount > 10)
		{
			if (myBoarder.myTurn != string.Empty)
			{
				animation.CrossFade(myBoarder.myTurn, 1f);
				return;
			}
			animation.CrossFade(myBoarder.myAction, 1f);
			return;
		}
		if (myBoarder.myAction == "grind")
		{
			animation.CrossFade("inair_up", 0.5f);
			return;
		}
		if (myBoarder.myAction == "inair")
		{
			postGrabDelay--;
			if (myBoarder.myActionLast == "grab")
			{
				animation.CrossFade("inair_up", 0.5f);
				postGrabDelay = 5;
				return;
			}
			if (postGrabDelay <= 0)
			{
				// Rising faster than 5 or falling faster than 10 units per second, after more than
				// 30 air steps, picks the up or down air pose; otherwise the neutral air pose is
				// used.
				if (myBoarder.rigidbody.velocity.y > 5 && myBoarder.myAirCount > 30)
				{
					animation.CrossFade("inair_up", 0.5f);
					return;
				}
				if (myBoarder.rigidbody.velocity.y < -10 && myBoarder.myAirCount > 30)
				{
					animation.CrossFade("inair_down", 0.5f);
					return;
				}
				animation.CrossFade("inair", 0.5f);
			}
			return;
		}
		if (myBoarder.myAction == "grab")
		{
			animation.CrossFade(myBoarder.myGrab, 0.5f);
		}
		else
		{
			// Other actions only crossfade on the frame the action changes.
			if (myBoarder.myActionLast == myBoarder.myAction)
			{
				return;
			}
			animation.CrossFade(myBoarder.myAction, 0.5f);
		}
	}

	public virtual void Main()
	{
	}
}

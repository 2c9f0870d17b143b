/*
 * Simulates the snowboard rider as a rigidbody. Update turns touches into a string state machine
 * (stand, squat, inair, grab, land, wipeout). FixedUpdate applies tilt steering, forward push and
 * speed limits, and LateUpdate aligns the board and toggles the trail and shadow. Per-step
 * counters advanced in FixedUpdate set the timing thresholds that Update checks, and the collision
 * callbacks set the surface name, whose emptiness marks the rider as airborne. The jump score
 * grows while airborne, is multiplied on landing by the grab multiplier built in checkGrab, and is
 * handed to the scene's GameControl.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BoarderNEW : MonoBehaviour
{
	public float massCenterY;

	public float forwardForce;

	public float turnForce;

	public float ollieForce;

	public float maxVelocity;

	public AudioClip soundBoard;

	public AudioClip soundWipeout;

	public AudioClip soundLand;

	/// <summary>
	/// Drops by one every physics step; a wipeout sets it to 60, and the wipeout state ends once it
	/// goes below zero.
	/// </summary>
	public int myWipeCount;

	/// <summary>
	/// Name of the object last collided with; empty means airborne, and an object named "Edge" is
	/// stored as empty.
	/// </summary>
	public string mySurface;

	public string myAction;

	public string myGrab;

	public string myTurn;

	/// <summary>
	/// Physics steps since leaving a surface; only above 40 does a jump score, allow grabs, or
	/// count as a landing.
	/// </summary>
	public int myAirCount;

	public string myActionLast;

	public string myGrabLast;

	public Camera myCamera;

	public int jumpScore;

	public string jumpMessage;

	private GameControl gameControl;

	private bool grounded;

	private float origDrag;

	private GameObject myEnvironment;

	private Vector3 myEnvironmentOffset;

	private int squatCounter;

	private float myVolume;

	/// <summary>
	/// Concatenated names of the grabs already counted this jump, checked by substring search, so
	/// each grab raises the multiplier once.
	/// </summary>
	private string myGrabList;

	private int myGrabCount;

	public int myGrabMult;

	/// <summary>
	/// Below this height the rider is moved back to its start; when an Environment exists, RampB's
	/// height replaces it.
	/// </summary>
	private float myResetY;

	private Vector3 myOrigPos;

	private bool firstGrabBonus;

	private GameObject myTrail;

	private GameObject myShadow;

	private bool braking;

	public BoarderNEW()
	{
		massCenterY = -1f;
		forwardForce = 5f;
		turnForce = 10f;
		ollieForce = 200f;
		maxVelocity = 50f;
		mySurface = string.Empty;
		myAction = "stand";
		myGrab = string.Empty;
		myTurn = string.Empty;
		myActionLast = "stand";
		myGrabLast = string.Empty;
		jumpMessage = string.Empty;
		grounded = true;
		myEnvironmentOffset = new Vector3(0f, 0f, 0f);
		myVolume = 0.25f;
		myGrabList = string.Empty;
		myGrabMult = 1;
		myResetY = -1880f;
		myOrigPos = new Vector3(0f, 0f, 0f);
	}

	public virtual void Awake()
	{
		myEnvironment = GameObject.Find("Environment");
		if ((bool)myEnvironment)
		{
			GameObject gameObject = GameObject.Find("RampA");
			GameObject gameObject2 = GameObject.Find("RampB");
			// Offset from RampA to RampB, subtracted from the rider and the camera when the
			// MoveTrigger is hit.
			myEnvironmentOffset = gameObject2.transform.position - gameObject.transform.position;
			myResetY = gameObject2.transform.position.y;
		}
		myOrigPos = ((Component)this).transform.position;
		((Component)this).audio.volume = 0f;
		((Component)this).audio.clip = soundBoard;
		myTrail = GameObject.Find("SnowTrail");
		if ((bool)myTrail)
		{
			myTrail.renderer.enabled = false;
			Debug.Log((object)"Trail found");
		}
		myShadow = GameObject.Find("Shadow");
		if ((bool)myShadow)
		{
			myShadow.layer = 8;
		}
	}

	public virtual void Start()
	{
		gameControl = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		if (gameControl.soundfxOff)
		{
			((Component)this).audio.volume = 0f;
		}
		else
		{
			((Component)this).audio.volume = 1f;
		}
		((Component)this).rigidbody.centerOfMass = new Vector3(0f, massCenterY, 0f);
		// Drag from the inspector is kept because OnCollisionEnter sets drag to zero on every
		// surface other than the track.
		origDrag = ((Component)this).rigidbody.drag;
		GameObject gameObject = GameObject.Find("DummyStart");
		if ((bool)gameObject)
		{
			((Component)this).transform.position = gameObject.transform.position;
		}
		myCamera = (Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera));
		((Component)this).audio.Play();
		Invoke("resetGrab", 1f);
		((Component)this).rigidbody.velocity = ((Component)this).transform.forward.normalized * 10f;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Shifting the rider and the camera by the same offset keeps the view steady while the
		// rider is moved along the course.
		if (((UnityEngine.Object)other).name == "MoveTrigger")
		{
			((Component)this).transform.position = ((Component)this).transform.position - myEnvironmentOffset;
			((Component)myCamera).transform.position = ((Component)myCamera).transform.position - myEnvironmentOffset;
		}
		else if (((UnityEngine.Object)other).name.IndexOf("Tree") != -1)
		{
			myAction = "wipeout";
			myWipeCount = 60;
			((Component)this).audio.PlayOneShot(soundWipeout);
			// Vibration is requested by writing a command string to PlayerPrefs.
			PlayerPrefs.SetString("sb_command", "vibrate");
			jumpScore = 0;
			jumpMessage = "\nWipeout";
			resetGrab();
		}
		else
		{
			Debug.Log((object)((UnityEngine.Object)other).name);
		}
	}

	public virtual void MoveToStart()
	{
		((Component)this).transform.position = myOrigPos;
		((Component)myCamera).transform.position = myOrigPos;
	}

	public virtual void checkGrab()
	{
		myGrabLast = myGrab;
		myGrab = string.Empty;
		// Maps the touch quadrant to a grab slot (mouse y grows upward): top-left 0, top-right 1,
		// bottom-left 2, bottom-right 3. The value 10 means no touch and leaves the grab empty.
		int num = 10;
		if (Input.GetMouseButton(0))
		{
			if (Input.mousePosition.x < 240f)
			{
				if (Input.mousePosition.y < 160f)
				{
					num = 2;
				}
				else
				{
					num = 0;
				}
			}
			else if (Input.mousePosition.y < 160f)
			{
				num = 3;
			}
			else
			{
				num = 1;
			}
		}
		if (num != 10)
		{
			myGrab = gameControl.activeGrabs[num];
		}
		if (myGrabLast != myGrab)
		{
			// The hold counter advances in FixedUpdate, so switching grabs restarts the 30-step
			// hold.
			myGrabCount = 0;
		}
		// Holding the bonus grab while the multiplier is still 1 adds one at once, and
		// firstGrabBonus stops a second bonus for it below.
		if (myGrabMult == 1 && myGrab == gameControl.bonusGrab)
		{
			myGrabMult++;
			firstGrabBonus = true;
		}
		// A grab that is new to this jump and held more than 30 steps adds one, and the bonus grab
		// adds one more if it did not already score. Example: from 1, a new plain grab gives 2,
		// then a new bonus grab gives 4. An empty grab is never listed, because IndexOf of an
		// empty string returns 0.
		if (myGrabList.IndexOf(myGrab) == -1 && myGrabCount > 30)
		{
			myGrabMult++;
			if (myGrab == gameControl.bonusGrab && !firstGrabBonus)
			{
				myGrabMult++;
			}
			myGrabList = RuntimeServices.op_Addition(myGrabList, myGrab);
		}
	}

	public virtual void addGrabMultiplier()
	{
		if (myGrabMult > 1)
		{
			jumpMessage = RuntimeServices.op_Addition(jumpMessage, RuntimeServices.op_Addition(" x", (object)myGrabMult));
		}
	}

	public virtual void resetGrab()
	{
		myGrab = string.Empty;
		myGrabLast = string.Empty;
		myGrabList = string.Empty;
		firstGrabBonus = false;
		// The multiplier restarts from GameControl's start multiplier, not from 1.
		myGrabMult = gameControl.bonusStartMultiplier;
	}

	public virtual void Update()
	{
		if (((Component)this).transform.position.y < myResetY)
		{
			MissionControl missionControl = (MissionControl)UnityEngine.Object.FindObjectOfType(typeof(MissionControl));
			if (missionControl.clock == 0)
			{
				MoveToStart();
			}
			else
			{
				MoveToStart();
			}
		}
		bool flag = false;
		braking = false;
		// While airborne, any touch means grab; on the ground, the bottom-left quadrant brakes and
		// the bottom-right quadrant squats.
		if (Input.GetMouseButton(0))
		{
			if (myAction == "inair" || myAction == "grab")
			{
				flag = true;
			}
			else if (Input.mousePosition.y < 160f)
			{
				if (Input.mousePosition.x < 240f)
				{
					braking = true;
				}
				else
				{
					flag = true;
				}
			}
		}
		myActionLast = myAction;
		bool flag2 = false;
		// A wipeout lasts until the counter set to 60 goes negative, about 60 physics steps.
		if (myAction == "wipeout")
		{
			if (myWipeCount < 0)
			{
				myAction = "stand";
			}
		}
		else if (myAction == "inair" || myAction == "grab")
		{
			// Touching any surface ends the air phase. After more than 40 steps it is a landing,
			// or a wipeout if the rider is still grabbing; a shorter hop just returns to stand
			// with no score.
			if (mySurface != string.Empty)
			{
				if (myAirCount > 40)
				{
					if (flag)
					{
						myAction = "wipeout";
						myWipeCount = 60;
						((Component)this).audio.PlayOneShot(soundWipeout);
						PlayerPrefs.SetString("sb_command", "vibrate");
						jumpScore = 0;
						jumpMessage = "\nWipeout";
						resetGrab();
					}
					else
					{
						myAction = "land";
						((Component)this).audio.PlayOneShot(soundLand);
						// Example: a jump score of 50 with a multiplier of 3 adds 150.
						jumpScore *= myGrabMult;
						gameControl.updateScore(jumpScore);
						jumpMessage = RuntimeServices.op_Addition((object)jumpScore, "\nLanded ");
						resetGrab();
					}
				}
				else
				{
					jumpMessage = string.Empty;
					myAction = "stand";
				}
				myAirCount = 0;
				squatCounter = 0;
			}
			else if (flag && myAirCount > 40)
			{
				// Grabs need more than 40 air steps, and an ollie starts the counter at 30, so a
				// grab becomes possible after about 10 more steps.
				myAction = "grab";
				checkGrab();
				jumpMessage = RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)jumpScore, "\n"), myGrab);
				addGrabMultiplier();
			}
			else
			{
				myAction = "inair";
				if (myAirCount > 40)
				{
					jumpMessage = RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)jumpScore, "\n"), "Jump");
					addGrabMultiplier();
				}
			}
		}
		else
		{
			if (flag)
			{
				if (myAction != "wipeout")
				{
					myAction = "squat";
					squatCounter++;
				}
			}
			else
			{
				// Releasing after more than 10 squat frames ollies: an upward acceleration along
				// the board's up axis. The early return skips this frame's volume update.
				if (squatCounter > 10)
				{
					flag2 = true;
					myAction = "inair";
					mySurface = string.Empty;
					float num = ollieForce;
					((Component)this).rigidbody.AddRelativeForce(Vector3.up * num, ForceMode.Acceleration);
					myAirCount = 30;
					squatCounter = 0;
					return;
				}
				squatCounter = 0;
				myAction = "stand";
			}
			// Without contact for over 10 steps, the rider counts as airborne even with no
			// collision exit.
			if (myAirCount > 10 && mySurface == string.Empty)
			{
				myAction = "inair";
			}
		}
		// The board sound is quiet in the air and full on a wipeout or landing. Otherwise it ramps
		// within 0.25 to 1, up 0.02 per frame while turning and down 0.04 while going straight.
		if (myAction == "inair" || myAction == "grab")
		{
			myVolume = 0.1f;
		}
		else if (myAction == "wipeout" || myAction == "land")
		{
			myVolume = 1f;
		}
		else if (myTurn != string.Empty)
		{
			myVolume = Mathf.Clamp(myVolume + 0.02f, 0.25f, 1f);
		}
		else
		{
			myVolume = Mathf.Clamp(myVolume - 0.04f, 0.25f, 1f);
		}
		((Component)this).audio.volume = myVolume;
	}

	public virtual void FixedUpdate()
	{
		myWipeCount--;
		myAirCount++;
		myGrabCount++;
		// At exactly 40 air steps the jump score resets to 0; after that each step adds 1 in the
		// air or 5 while grabbing.
		if (myAirCount == 40)
		{
			jumpScore = 0;
		}
		else if (myAirCount > 40)
		{
			if (myAction == "inair")
			{
				jumpScore++;
			}
			else if (myAction == "grab")
			{
				jumpScore += 5;
			}
		}
		int num = 1;
		// When the game status is 2, the tilt direction is inverted.
		if (gameControl.status == 2)
		{
			num = -1;
		}
		float num2 = (0f - Input.acceleration.y) * (float)num;
		// A tilt reading of exactly zero falls back to the Horizontal axis, so keyboard steering
		// works in the editor.
		if (num2 == 0f)
		{
			num2 = Input.GetAxis("Horizontal");
		}
		num2 = Mathf.Clamp(num2, -1f, 1f);
		myTurn = string.Empty;
		// A dead zone of 0.2 ignores small tilts. The turn factor is 0.1 at speed 5 or below;
		// above that it is 100/speed clamped to 0.1..1, so it stays 1 until speed exceeds 100.
		if (num2 > 0.2f || num2 < -0.2f)
		{
			float num3 = 0.1f;
			if (((Component)this).rigidbody.velocity.magnitude > 5f)
			{
				num3 = Mathf.Clamp(100f / ((Component)this).rigidbody.velocity.magnitude, 0.1f, 1f);
			}
			((Component)this).rigidbody.AddRelativeForce(Vector3.right * num2 * turnForce * num3);
			if (num2 > 0f)
			{
				myTurn = "left";
			}
			else
			{
				myTurn = "right";
			}
		}
		// During a wipeout, speed is held at 10 along the current direction instead of being
		// pushed forward.
		if (myAction == "wipeout")
		{
			((Component)this).rigidbody.velocity = ((Component)this).rigidbody.velocity.normalized * 10f;
		}
		else
		{
			((Component)this).rigidbody.AddRelativeForce(Vector3.forward * forwardForce);
		}
		// Caps speed at maxVelocity but then restores the original vertical part, so falls are not
		// capped and the final speed can exceed the limit.
		if (((Component)this).rigidbody.velocity.magnitude > maxVelocity)
		{
			float y = ((Component)this).rigidbody.velocity.y;
			((Component)this).rigidbody.velocity = ((Component)this).rigidbody.velocity.normalized * maxVelocity;
			float num4 = y;
			Vector3 vector = ((Component)this).rigidbody.velocity;
			vector.y = num4;
			((Component)this).rigidbody.velocity = vector;
		}
		// Braking removes 2% of the speed per step, only while the speed is above 9.
		if (braking && ((Component)this).rigidbody.velocity.magnitude > 9f)
		{
			((Component)this).rigidbody.velocity *= 0.98f;
		}
	}

	public virtual void LateUpdate()
	{
		// Fast riders face along their velocity. Slower riders are aligned to the ground under
		// them by a downward ray cast from 100 units above, hitting only the layers in mask 2048.
		if (((Component)this).rigidbody.velocity.magnitude > 10f)
		{
			((Component)this).transform.forward = ((Component)this).rigidbody.velocity.normalized;
		}
		else
		{
			RaycastHit hitInfo = default(RaycastHit);
			GameObject gameObject = ((Component)this).gameObject;
			Vector3 vector = gameObject.transform.position;
			vector.y += 100f;
			int num = 2048;
			if (Physics.Raycast(vector, -Vector3.up, out hitInfo, float.PositiveInfinity, num))
			{
				// The old yaw is saved because setting up to the ground normal resets the heading.
				// The rotation then applies that yaw again, plus or minus 5 degrees while turning.
				float num2 = ((Component)this).transform.localEulerAngles.y;
				((Component)this).transform.up = hitInfo.normal;
				int num3 = 0;
				if (myTurn == "left")
				{
					num3 = 5;
				}
				else if (myTurn == "right")
				{
					num3 = -5;
				}
				((Component)this).transform.Rotate(0f, num2 + (float)num3, 0f);
			}
			// Braking at speeds of 10 or less stops the rider completely.
			if (braking)
			{
				((Component)this).rigidbody.velocity = new Vector3(0f, 0f, 0f);
			}
		}
		if ((bool)myTrail)
		{
			// The trail hides when the rider is off the track and airborne for over 10 steps,
			// slower than 10, or wiping out.
			if (mySurface != "Track" && myAirCount > 10 || ((Component)this).rigidbody.velocity.magnitude < 10f || myAction == "wipeout")
			{
				myTrail.renderer.enabled = false;
			}
			else
			{
				myTrail.renderer.enabled = true;
			}
		}
		if ((bool)myShadow)
		{
			// The shadow switches to layer 1 after 50 air steps and stays on layer 8 otherwise.
			if ((myAction == "inair" || myAction == "grab") && myAirCount > 50)
			{
				myShadow.layer = 1;
			}
			else
			{
				myShadow.layer = 8;
			}
		}
	}

	public virtual void OnCollisionExit(Collision collisionInfo)
	{
		// Leaving the track restores the original drag; leaving any surface clears the surface
		// name and restarts the air count.
		if (mySurface == "Track")
		{
			((Component)this).rigidbody.drag = origDrag;
		}
		if (mySurface != string.Empty)
		{
			myAirCount = 0;
			mySurface = string.Empty;
		}
	}

	public virtual void OnCollisionExitTEST()
	{
		myAirCount = 0;
		mySurface = string.Empty;
	}

	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		mySurface = ((UnityEngine.Object)collisionInfo.transform).name;
		if (mySurface == "Edge")
		{
			mySurface = string.Empty;
		}
		// The track name is compared case-insensitively here, unlike the other surface checks.
		if (string.Compare(mySurface, "Track", true) == 0)
		{
			((Component)this).rigidbody.drag = origDrag;
		}
		else
		{
			((Component)this).rigidbody.drag = 0f;
		}
	}

	public virtual void Main()
	{
	}
}

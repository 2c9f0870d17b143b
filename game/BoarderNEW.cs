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
		if (myEnvironment)
		{
			GameObject rampA = GameObject.Find("RampA");
			GameObject rampB = GameObject.Find("RampB");
			// Offset from RampA to RampB, subtracted from the rider and the camera when the
			// MoveTrigger is hit.
			myEnvironmentOffset = rampB.transform.position - rampA.transform.position;
			myResetY = rampB.transform.position.y;
		}
		myOrigPos = transform.position;
		audio.volume = 0f;
		audio.clip = soundBoard;
		myTrail = GameObject.Find("SnowTrail");
		if (myTrail)
		{
			myTrail.renderer.enabled = false;
			Debug.Log("Trail found");
		}
		myShadow = GameObject.Find("Shadow");
		if (myShadow)
		{
			myShadow.layer = 8;
		}
	}

	public virtual void Start()
	{
		gameControl = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		if (gameControl.soundfxOff)
		{
			audio.volume = 0f;
		}
		else
		{
			audio.volume = 1f;
		}
		rigidbody.centerOfMass = new Vector3(0f, massCenterY, 0f);
		// Drag from the inspector is kept because OnCollisionEnter sets drag to zero on every
		// surface other than the track.
		origDrag = rigidbody.drag;
		GameObject dummyStart = GameObject.Find("DummyStart");
		if (dummyStart)
		{
			transform.position = dummyStart.transform.position;
		}
		myCamera = (Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera));
		audio.Play();
		Invoke("resetGrab", 1f);
		rigidbody.velocity = transform.forward.normalized * 10f;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Shifting the rider and the camera by the same offset keeps the view steady while the
		// rider is moved along the course.
		if (other.name == "MoveTrigger")
		{
			transform.position = transform.position - myEnvironmentOffset;
			myCamera.transform.position = myCamera.transform.position - myEnvironmentOffset;
		}
		else if (other.name.IndexOf("Tree") != -1)
		{
			myAction = "wipeout";
			myWipeCount = 60;
			audio.PlayOneShot(soundWipeout);
			// Vibration is requested by writing a command string to PlayerPrefs.
			PlayerPrefs.SetString("sb_command", "vibrate");
			jumpScore = 0;
			jumpMessage = "\nWipeout";
			resetGrab();
		}
		else
		{
			Debug.Log(other.name);
		}
	}

	public virtual void MoveToStart()
	{
		transform.position = myOrigPos;
		myCamera.transform.position = myOrigPos;
	}

	public virtual void checkGrab()
	{
		myGrabLast = myGrab;
		myGrab = string.Empty;
		// Maps the touch quadrant to a grab slot (mouse y grows upward): top-left 0, top-right 1,
		// bottom-left 2, bottom-right 3. The value 10 means no touch and leaves the grab empty.
		int grabID = 10;
		if (Input.GetMouseButton(0))
		{
			if (Input.mousePosition.x < 240f)
			{
				if (Input.mousePosition.y < 160f)
				{
					grabID = 2;
				}
				else
				{
					grabID = 0;
				}
			}
			else if (Input.mousePosition.y < 160f)
			{
				grabID = 3;
			}
			else
			{
				grabID = 1;
			}
		}
		if (grabID != 10)
		{
			myGrab = gameControl.activeGrabs[grabID];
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
			myGrabList += myGrab;
		}
	}

	public virtual void addGrabMultiplier()
	{
		if (myGrabMult > 1)
		{
			jumpMessage += " x" + myGrabMult;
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
		if (transform.position.y < myResetY)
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
		bool crouch = false;
		braking = false;
		// While airborne, any touch means grab; on the ground, the bottom-left quadrant brakes and
		// the bottom-right quadrant squats.
		if (Input.GetMouseButton(0))
		{
			if (myAction == "inair" || myAction == "grab")
			{
				crouch = true;
			}
			else if (Input.mousePosition.y < 160f)
			{
				if (Input.mousePosition.x < 240f)
				{
					braking = true;
				}
				else
				{
					crouch = true;
				}
			}
		}
		myActionLast = myAction;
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
					if (crouch)
					{
						myAction = "wipeout";
						myWipeCount = 60;
						audio.PlayOneShot(soundWipeout);
						PlayerPrefs.SetString("sb_command", "vibrate");
						jumpScore = 0;
						jumpMessage = "\nWipeout";
						resetGrab();
					}
					else
					{
						myAction = "land";
						audio.PlayOneShot(soundLand);
						// Example: a jump score of 50 with a multiplier of 3 adds 150.
						jumpScore *= myGrabMult;
						gameControl.updateScore(jumpScore);
						jumpMessage = jumpScore + "\nLanded ";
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
			else if (crouch && myAirCount > 40)
			{
				// Grabs need more than 40 air steps, and an ollie starts the counter at 30, so a
				// grab becomes possible after about 10 more steps.
				myAction = "grab";
				checkGrab();
				jumpMessage = jumpScore + "\n" + myGrab;
				addGrabMultiplier();
			}
			else
			{
				myAction = "inair";
				if (myAirCount > 40)
				{
					jumpMessage = jumpScore + "\n" + "Jump";
					addGrabMultiplier();
				}
			}
		}
		else
		{
			if (crouch)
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
					myAction = "inair";
					mySurface = string.Empty;
					rigidbody.AddRelativeForce(Vector3.up * ollieForce, ForceMode.Acceleration);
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
		audio.volume = myVolume;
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
		int tiltDirection = 1;
		// When the game status is 2, the tilt direction is inverted.
		if (gameControl.status == 2)
		{
			tiltDirection = -1;
		}
		float tilt = -Input.acceleration.y * tiltDirection;
		// A tilt reading of exactly zero falls back to the Horizontal axis, so keyboard steering
		// works in the editor.
		if (tilt == 0f)
		{
			tilt = Input.GetAxis("Horizontal");
		}
		tilt = Mathf.Clamp(tilt, -1f, 1f);
		myTurn = string.Empty;
		// A dead zone of 0.2 ignores small tilts. The turn factor is 0.1 at speed 5 or below;
		// above that it is 100/speed clamped to 0.1..1, so it stays 1 until speed exceeds 100.
		if (tilt > 0.2f || tilt < -0.2f)
		{
			float turnFactor = 0.1f;
			if (rigidbody.velocity.magnitude > 5f)
			{
				turnFactor = Mathf.Clamp(100f / rigidbody.velocity.magnitude, 0.1f, 1f);
			}
			rigidbody.AddRelativeForce(Vector3.right * tilt * turnForce * turnFactor);
			if (tilt > 0f)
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
			rigidbody.velocity = rigidbody.velocity.normalized * 10f;
		}
		else
		{
			rigidbody.AddRelativeForce(Vector3.forward * forwardForce);
		}
		// Caps speed at maxVelocity but then restores the original vertical part, so falls are not
		// capped and the final speed can exceed the limit.
		if (rigidbody.velocity.magnitude > maxVelocity)
		{
			float y = rigidbody.velocity.y;
			rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
			Vector3 vector = rigidbody.velocity;
			vector.y = y;
			rigidbody.velocity = vector;
		}
		// Braking removes 2% of the speed per step, only while the speed is above 9.
		if (braking && rigidbody.velocity.magnitude > 9f)
		{
			rigidbody.velocity *= 0.98f;
		}
	}

	public virtual void LateUpdate()
	{
		// Fast riders face along their velocity. Slower riders are aligned to the ground under
		// them by a downward ray cast from 100 units above, hitting only the layers in mask 2048.
		if (rigidbody.velocity.magnitude > 10f)
		{
			transform.forward = rigidbody.velocity.normalized;
		}
		else
		{
			RaycastHit hitInfo = default(RaycastHit);
			Vector3 rayStart = transform.position;
			rayStart.y += 100f;
			if (Physics.Raycast(rayStart, -Vector3.up, out hitInfo, float.PositiveInfinity, 2048))
			{
				// The old yaw is saved because setting up to the ground normal resets the heading.
				// The rotation then applies that yaw again, plus or minus 5 degrees while turning.
				float yaw = transform.localEulerAngles.y;
				transform.up = hitInfo.normal;
				int turnAngle = 0;
				if (myTurn == "left")
				{
					turnAngle = 5;
				}
				else if (myTurn == "right")
				{
					turnAngle = -5;
				}
				transform.Rotate(0f, yaw + turnAngle, 0f);
			}
			// Braking at speeds of 10 or less stops the rider completely.
			if (braking)
			{
				rigidbody.velocity = new Vector3(0f, 0f, 0f);
			}
		}
		if (myTrail)
		{
			// The trail hides when the rider is off the track and airborne for over 10 steps,
			// slower than 10, or wiping out.
			if (mySurface != "Track" && myAirCount > 10 || rigidbody.velocity.magnitude < 10f || myAction == "wipeout")
			{
				myTrail.renderer.enabled = false;
			}
			else
			{
				myTrail.renderer.enabled = true;
			}
		}
		if (myShadow)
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
			rigidbody.drag = origDrag;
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
		mySurface = collisionInfo.transform.name;
		if (mySurface == "Edge")
		{
			mySurface = string.Empty;
		}
		// The track name is compared case-insensitively here, unlike the other surface checks.
		if (string.Compare(mySurface, "Track", true) == 0)
		{
			rigidbody.drag = origDrag;
		}
		else
		{
			rigidbody.drag = 0f;
		}
	}

	public virtual void Main()
	{
	}
}

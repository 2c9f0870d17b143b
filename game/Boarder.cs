/*
 * Steers a physics-driven rider down the slope through a per-frame state string (stand, squat,
 * inair, grab, grind, land, wipeout) that every method reads and writes. CheckGround runs first in
 * Update and sets the surface under the board. Update then turns input and that surface into a new
 * action and rotates the visible model for spins and flips. FixedUpdate ticks the step counters,
 * applies steering, forward push and the speed cap, and adds trick points. Landing multiplies
 * jumpScore by myGrabMult and passes it to GameControl, while a wipeout throws it away. LateUpdate
 * then draws skid marks, spray and the shadow, and trigger or collision callbacks wrap the rider
 * back up the course or snap it onto rails.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boarder : MonoBehaviour {

	/// <summary>
	/// Becomes the rigidbody's local center of mass in Start. A negative value places it below the
	/// transform origin.
	/// </summary>
	public float massCenterY = -1;

	/// <summary>
	/// Applied each physics step only while the surface is "Track". Off the track a fixed push of 5
	/// is used instead.
	/// </summary>
	public float forwardForce = 5.0f;
	/// <summary>
	/// Scales the sideways force by the clamped turn input, so full input of 1 pushes sideways with
	/// exactly turnForce.
	/// </summary>
	public float turnForce = 10.0f;
	/// <summary>
	/// Hard speed cap enforced at the end of FixedUpdate. Also the divisor for skid mark intensity.
	/// </summary>
	public float maxVelocity = 50.0f;

	//Audio
	public AudioClip soundBoard;
	public AudioClip soundWipeout;
	public AudioClip soundLand;
	
	public GameObject playerModel;
	
	/// <summary>
	/// Set to 30 on a wipeout and lowered by one each physics step. Update returns to "stand" once
	/// it drops below zero, about 31 steps later.
	/// </summary>
	public int myWipeCount = 0;
	/// <summary>
	/// Empty while airborne, otherwise "Track" or "Grind". Written by CheckGround, NoSurface and
	/// AdjustGrind.
	/// </summary>
	public string mySurface = "";
	public string myAction = "stand";
	public string myGrab = "";
	public string myTurn = "";
	/// <summary>
	/// Physics steps since the board left a surface. More than 40 separates a scored jump from a
	/// small bump.
	/// </summary>
	public int myAirCount = 0;
	
	public string myActionLast = "stand";
	public string myGrabLast = "";
	
	public Camera myCamera;
	public int jumpScore = 0;
	public string jumpMessage = "";
	
	/// <summary>
	/// Index 0 is used as the tail point and index 1 as the nose point when laying skid marks.
	/// </summary>
	public GameObject[] myTrail;
	private GameControl gameControl;
	
	//GRAVITY, LATER
	private bool grounded = true;
	private float origDrag;
	
	/// <summary>
	/// Clamped to -1..1 in FixedUpdate, then halved in the air, zeroed in a wipeout and scaled by
	/// 0.2 at low speed.
	/// </summary>
	public float myTurnInput = 0;
	
	//	The environment tiles to wrap from right to left
	
	private GameObject myEnvironment;
	/// <summary>
	/// Vector from RampA to RampB. Subtracting it moves the rider from the lower ramp back to the
	/// upper one.
	/// </summary>
	private Vector3 myEnvironmentOffset = new Vector3(0,0,0);
	/// <summary>
	/// Frames (or steps in the air) that crouch has been held. Releasing it after more than 15
	/// triggers a jump.
	/// </summary>
	private int squatCounter = 0;
	
	/// <summary>
	/// Board sound level: 0.1 in the air, 1 on landing or wipeout, and otherwise ramped between
	/// 0.25 and 1.
	/// </summary>
	private float myVolume = 0.25f;
	
	//	Multiplier
	public LayerMask groundLayer;
	public LayerMask grindLayer;
	/// <summary>
	/// Names of grabs already credited in this jump, joined together. The IndexOf test in checkGrab
	/// keeps one grab from raising the multiplier twice.
	/// </summary>
	private string myGrabList = "";
	/// <summary>
	/// Physics steps the current grab has been held. It is reset whenever the grab changes.
	/// </summary>
	private int myGrabCount = 0;
	/// <summary>
	/// Multiplier applied to jumpScore on landing. Raised by new grabs, full rotations and long
	/// grinds.
	/// </summary>
	public int myGrabMult = 1;
	/// <summary>
	/// Falling below this height returns the rider to the start.
	/// </summary>
	private float myResetY = -500;
	private Vector3 myOrigPos = new Vector3(0,0,0);
	private bool firstGrabBonus = false;
	
	public GameObject boardTrail;
	public Material boardTrailMaterial;
	private bool ShowDebug = false;
	
	private GameObject myShadow;
	private int myTrailCounter = 0;
	
	/// <summary>
	/// Lowered every physics step. Steering force is applied only while it is below zero.
	/// </summary>
	private int edgeLock = 0;
	private ParticleEmitter grindParticles;
	private float grindBaseEmission;
	
	private Vector3 grindVector;
	private Transform grindTransform;
	/// <summary>
	/// Grind steps on the current rail piece. Reaching exactly 20 adds one to the multiplier.
	/// </summary>
	private int grindCount = 0;
	
	private Skidmarks skidmarks;
	private int lastTrailIndex = -1;
	private GameObject sprayParticles;
	private Transform sprayParent;
	
	private int flip = 0;
	private int spin = 0;
	
	private Vector3 origPlayerModelPosition;
	private Quaternion origPlayerModelRotation;
	private Vector3 origPlayerModelEuler;
	
	private Vector3 lastiPhoneAccel;
	private float baseiPhoneAccel = -1;
	
	private bool flipOn = true;
	
	private GrabControl grabControl;
	/// <summary>
	/// 10 means no grab. Values 0 to 3 index gameControl.activeGrabs.
	/// </summary>
	private int myGrabID = 10;
	private BoarderAnimation animControl;
	
	private RotateControl rotateControl;
	/// <summary>
	/// 10 means no rotation. 0 and 1 set flip to 1 and -1, 2 and 3 set spin to 1 and -1.
	/// </summary>
	private int myRotateID = 10;
	
	public GameObject boarderFlash;

	/// <summary>
	/// Degrees flipped in the current jump, with the sign showing direction.
	/// </summary>
	private float flipAngle;
	private float flipTime;
	private float spinAngle;
	private float spinTime;
	private bool playerZeroed;
	private int turnCount;
	private float tilting;
	private Vector3 lastAccel;
	private float lastHeadX;

	/// <summary>
	/// Example: if RampA sits at y 0 and RampB at y -400, the offset is (0,-400,0), so hitting
	/// MoveTrigger lifts the rider 400 units. Falling below -400 resets it to the start.
	/// </summary>
	public void Awake(){
		// grab our reference to our environment
		myEnvironment = GameObject.Find("Environment");
		
		// figure our offset when olling back
		GameObject rampA = GameObject.Find("RampA");
		GameObject rampB = GameObject.Find("RampB");
		myEnvironmentOffset = rampB.transform.position - rampA.transform.position;
		
		// Store the reset level
		myResetY = rampB.transform.position.y;
		
		myOrigPos = this.transform.position;
		
		// Kept silent until Start reads the sound setting from GameControl.
		audio.volume = 0;
		audio.clip = soundBoard;
		sprayParticles = GameObject.Find("SprayParticles");
		if (sprayParticles) {
			sprayParticles.particleSystem.emissionRate = 0;
			sprayParent = sprayParticles.transform.parent;
		}
	}
	
	
	// Use this for initialization
	public void Start () {
		// GameControl must exist in the scene, because most methods read its status, settings and
		// remote input.
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		if (gameControl.soundfxOff) audio.volume = 0;
		else audio.volume = 1;
		
		grabControl = (GrabControl)FindObjectOfType(typeof(GrabControl));
		rotateControl = (RotateControl)FindObjectOfType(typeof(RotateControl));
		
		animControl = (BoarderAnimation)FindObjectOfType(typeof(BoarderAnimation));
		
		// Later easing and wipeouts restore the model to this stored local pose.
		if (playerModel) {
			// Store our players original position, etc.
			origPlayerModelPosition = playerModel.transform.localPosition;
			origPlayerModelRotation = playerModel.transform.localRotation;
			origPlayerModelEuler = playerModel.transform.localEulerAngles;
		}
		
		lastiPhoneAccel = Input.acceleration;
		
		// grind particles
		
		GameObject grindParticleObj = GameObject.Find("GrindParticles");
		// Emission starts off and is switched on only while grinding.
		if (grindParticleObj) {
			grindParticles = grindParticleObj.particleEmitter;
			grindParticles.emit = false;
			grindBaseEmission = grindParticles.maxEmission;
		}
		
		GameObject lineObject = (GameObject)Instantiate(boardTrail, new Vector3(0,0,0), Quaternion.identity);
		if (boardTrailMaterial) lineObject.renderer.material = boardTrailMaterial;
		
		skidmarks = (Skidmarks)FindObjectOfType(typeof(Skidmarks));
		
		if (myTrail[0]) {
		}
		
		myShadow = GameObject.Find("Shadow");
		// Layer 8 hides the shadow until LateUpdate sees a long enough air time.
		if (myShadow) myShadow.layer = 8; // ShadowOff
		
		// Figure our mass center
		this.rigidbody.centerOfMass = new Vector3(0, massCenterY, 0);
		this.rigidbody.drag = 0; //	temp for v1.1
		origDrag = this.rigidbody.drag;
		
		//	Find our starting position
		GameObject startObj = GameObject.Find("DummyStart");
		if (startObj) this.transform.position = startObj.transform.position;
		
		myCamera = (Camera)FindObjectOfType(typeof(Camera));
		
		audio.Play();
		
		// Runs resetGrab after a second so the multiplier starts at
		// gameControl.bonusStartMultiplier.
		Invoke("resetGrab", 1);
		
		// Gives an initial speed of 20 along the facing, so AdjustAngle has a velocity to align to
		// from the first frame.
		this.rigidbody.velocity = this.transform.forward.normalized * 20.0f;
		
		// Gives AdjustGrind a transform to compare rail positions against before any rail has been
		// touched.
		if (!grindTransform) grindTransform = this.transform;
	}
	
	
	/// <summary>
	/// The camera moves by the same offset so the view does not jump. Clearing lastTrailIndex
	/// starts a new skid strip instead of stretching one across the move.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if (other.name == "MoveTrigger") {
			lastTrailIndex = -1; // clear our trails
			this.transform.position -= myEnvironmentOffset;
			myCamera.transform.position -= myEnvironmentOffset;
		}
		// Wipeout on trees!
		else if (other.name.IndexOf("Tree") != -1) {
			jumpMessage = "OUCH!!";
			Wipeout();
		}
	}
	
	
	/// <summary>
	/// The early return keeps repeated tree hits from restarting the 30-step recovery or replaying
	/// the sound.
	/// </summary>
	public void Wipeout(){
		if (myAction == "wipeout") return; // don't wipeout twice!
		myAction = "wipeout";
		myWipeCount = 30;
		animControl.Wipeout(); // do wipeout animation
		gameControl.PlaySound(soundWipeout);
		
		// killed or disqualified
		jumpScore = 0;
		
		resetGrab();
		
		playerModel.transform.localPosition = origPlayerModelPosition;
		playerModel.transform.localRotation = origPlayerModelRotation;
	}
	
	public void MoveToStart(){
		this.transform.position = myOrigPos;
		myCamera.transform.position = myOrigPos;
	}
	
	
	/// <summary>
	/// Example with a starting multiplier of 1 and the bonus grab held: on the first call the
	/// multiplier becomes 2 and firstGrabBonus is set. After more than 30 steps the grab is
	/// unlisted, so it becomes 3, and the extra bonus increment is skipped. A normal grab held past
	/// 30 steps adds only 1.
	/// </summary>
	public void checkGrab(){
		
		myGrabLast = myGrab;
		myGrab = "";
		
		myGrab = gameControl.activeGrabs[myGrabID];
		
		
		
		if (myGrabLast != myGrab) myGrabCount = 0;
		
		if (myGrabMult == 1 && myGrab == gameControl.bonusGrab) {
			myGrabMult++;
			firstGrabBonus = true;
		}
		
		if (myGrabList.IndexOf(myGrab) == -1 && myGrabCount > 30) {
			myGrabMult ++;
			// Bonus grab is worth 2x score
			if (myGrab == gameControl.bonusGrab && !firstGrabBonus) myGrabMult ++;
			myGrabList += myGrab;
		}
	}
	
	public void addGrabMultiplier(){
	}
	
	/// <summary>
	/// Clears all per-jump trick state. Called after a landing, a wipeout, the end of a wipeout and
	/// once shortly after Start.
	/// </summary>
	public void resetGrab(){
		spinAngle = 0;
		flipAngle = 0;
		flipTime = 0;
		spinTime = 0;
		
		jumpScore = 0;
		grindCount = 0;
		grindTransform = this.transform;
		myGrab = "";
		myGrabLast = "";
		myGrabList = "";
		firstGrabBonus = false;
		myGrabMult = gameControl.bonusStartMultiplier;
	}
	
	public void ResetPlayerModel () {
	}
	
	
	
	
	/// <summary>
	/// Turns the model about the rider's up axis at 270 degrees per second in the spinFix direction
	/// until its local yaw is within 10 degrees of the stored yaw. Then it snaps the position and
	/// rotation back.
	/// </summary>
	public void EasePlayerModel(){
		bool done = true;
		
		if (Mathf.Abs(playerModel.transform.localEulerAngles.y - origPlayerModelEuler.y) > 10){
			playerModel.transform.RotateAround(this.transform.position, this.transform.up, (360 * Time.deltaTime) * spinFix * .75f);
			done = false;
		}
		
		
		if (done) {
			playerModel.transform.localPosition = origPlayerModelPosition;
			playerModel.transform.localRotation = origPlayerModelRotation;
		}
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Coroutine. After one second it calls ResetPlayerModel only if a flip is still active.
	/// </summary>
	public IEnumerator DelayResetPlayerModel () {
		yield return new WaitForSeconds(1);
		if (flip != 0) ResetPlayerModel();
	}
	
	int spinFix;
	int flipFix;
	
	/// <summary>
	/// Example: a yaw of 90 gives spinFix -1, so easing turns back down toward 0, and a yaw of 270
	/// gives 1, turning up toward 360. Either way it takes the shorter way. C# % keeps the sign, so
	/// a flipAngle of -450 becomes -90.
	/// </summary>
	public void AdjustSpinFlip() {
		// Get our spin correction
		if (playerModel.transform.localEulerAngles.y < 180) spinFix = -1;
		else spinFix = 1;
		
		// Get our flip correction
		flipAngle %= 360;
		
		if ((flipAngle < 180 && flipAngle > 0) || (flipAngle < -180 && flipAngle > -360)){
			flipFix = 1;
		}
		else {
			flipFix = -1; 
		}
	}	
	
	
	
	
	Vector2 touchPadPosition;
	float touchPadInput;
	
	
	// Update is called once per frame
	public void Update () {
		
		// Runs first so every branch below sees this frame's surface.
		CheckGround();

		// Status 0 keeps the board silent and freezes all state changes.
		if (gameControl.status == 0) {
			audio.volume = 0;
		} else {		
			
			// Player flew off the map
			if (transform.position.y < myResetY) {
				rigidbody.velocity = new Vector3(0,0,0);
				MoveToStart();
				resetGrab();
				myAirCount = 0;
			}
			
			bool crouch = false;
			if (gameControl.remoteControl.status == "screen") crouch = gameControl.remoteControl.crouch;
			else if (eInput.controlType == "touch"){
				// Fire1 or Space counts as crouch except when the pointer is at x below 40 and y
				// above 230.
				if (Input.GetButton("Fire1") || Input.GetKey(KeyCode.Space)) if (Input.mousePosition.x >= 40 || Input.mousePosition.y <= 230) crouch = true;
				// Head tracking crouches when the tracked y goes below zero.
				if (gameControl.controls == "head") if (HeadTrackingReceiver.lastEvent != null) if (HeadTrackingReceiver.lastEvent.isTracking) if (HeadTrackingReceiver.lastEvent.y < 0) crouch = true;
			} else crouch = eInput.rightPadDown;
			
			myActionLast = myAction;
			
			
			
			
			// Stays here, easing the model back, until FixedUpdate has counted myWipeCount below
			// zero.
			if (myAction == "wipeout") {
				
				EasePlayerModel();
				if (myWipeCount < 0) {
					myAction = "stand";
					resetGrab();
				}

			}
			
			
			
			else if (myAction == "inair" || myAction == "grab") {
				
				// Grab check
				if (gameControl.remoteControl.status == "screen") myGrabID = gameControl.remoteControl.grabID;
				else if (eInput.controlType != "touch"){
					myGrabID = 10;
					if (eInput.rightPadLeft) myGrabID = 0;
					if (eInput.rightPadUp) myGrabID = 1;
					if (eInput.rightPadDown) myGrabID = 2;
					if (eInput.rightPadRight) myGrabID = 3;
				} else if (grabControl != null) myGrabID = grabControl.GetGrabID();
				else {
					//	Keyboard
					myGrabID = 10;
					if (Input.GetKey(KeyCode.A)) myGrabID = 0;
					if (Input.GetKey(KeyCode.S)) myGrabID = 1;
					if (Input.GetKey(KeyCode.Z)) myGrabID = 2;
					if (Input.GetKey(KeyCode.X)) myGrabID = 3;
				}
				
				// During the first 30 air steps a crouch hold and release still gives a jump push.
				// A jump from the ground sets myAirCount to 20, so this window stays open for 10
				// more steps.
				if (myAirCount < 30) {
					if (crouch) {
						squatCounter++;
					}
					else if (squatCounter > 15){
						rigidbody.AddRelativeForce(Vector3.up * 250, ForceMode.Acceleration);
						squatCounter = 0;
					}
				}
				
				
				
				// A surface was found while airborne, so this is a landing.
				if (mySurface != ""){
					
					// Only jumps longer than 40 steps are judged. Shorter hops return to stand
					// without a score or a message.
					if (myAirCount > 40) {
						bool wipeout = false;
						// A yaw between 45 and 135, or between 225 and 315, means landing
						// sideways.
						if (playerModel.transform.localEulerAngles.y > 45 && playerModel.transform.localEulerAngles.y < 135) wipeout = true;
						if (playerModel.transform.localEulerAngles.y > 225 && playerModel.transform.localEulerAngles.y < 315) wipeout = true;
						if (wipeout) jumpMessage = "straighten up\nbefore landing";
						
						flipAngle %= 360;
						
						// Example: a flipAngle of 90 or -120 wipes out, while 300 or -30 lands
						// cleanly.
						if ((flipAngle > 45 && flipAngle < 260) || (flipAngle < -90 && flipAngle > -315)) {
							wipeout = true;
							jumpMessage = "try not to land\non your head!";
						}
						
						// Sets spinFix so EasePlayerModel turns the model back the shorter way
						// after landing.
						AdjustSpinFlip();// Get our spin correction
						
						if (myGrabID != 10) {
							wipeout = true;
							jumpMessage = "release your grab\nbefore landing";
						}
						
						if (wipeout) Wipeout();
						else {
							myAction = "land";
							gameControl.PlayAudioClipPitch(soundLand, 0.5f, 1);
							// add our jump score before landing
							
							jumpScore *= myGrabMult;	// grab bonus multiplier
							
							gameControl.updateScore(jumpScore);
							// show landed report
							jumpMessage = jumpScore + "\nLanded ";
							
							resetGrab();
						}
					}
					else {
						jumpMessage = "";
						myAction = "stand";
					}
					
					myAirCount = 0;
					squatCounter = 0;
					
					ResetPlayerModel();
				}
				
				else if (myGrabID != 10 && myAirCount > 40) {
					myAction = "grab";
					checkGrab();
					jumpMessage = jumpScore + "\n" + myGrab;
				}
				else {
					myAction = "inair";
					
					
					if (myAirCount > 40) {
						// Player's show flip messages now
						if (flip == 1) jumpMessage = jumpScore + "\nFront Flip";
						else if (flip == -1) jumpMessage = jumpScore + "\nBack Flip";
						else if (spin == 1 || spin == -1) jumpMessage = jumpScore + "\nSpin";
						else jumpMessage = jumpScore + "\n" + "Jump";
					}
				}
			}
			
			
			
			
			
			
			
			
			
			else if (myAction == "grind") {
				EasePlayerModel();
				if (grindParticles) grindParticles.emit = true;
				jumpMessage = jumpScore + "\n" + "Grind";
				if (mySurface != "Grind") {
					if (grindParticles) grindParticles.emit = false;
					myAirCount = 42;
					myAction = "inair";
					rigidbody.AddRelativeForce(Vector3.up * 50, ForceMode.Acceleration);
					return;// skip rest of ground
				}
				
			}
			
			
			
			
			
			
			else {
				
				EasePlayerModel();
				
				// Holding crouch builds squatCounter. Releasing after more than 15 frames jumps
				// with a 250 upward acceleration and leaves through the early return.
				if (crouch) {
					if (myAction != "wipeout") {
						myAction = "squat";
						squatCounter++;
					}
					
				}
				else {
					if (squatCounter > 15){
						rigidbody.AddRelativeForce(Vector3.up * 250, ForceMode.Acceleration);
						myAction = "inair";
						mySurface = "";
						myAirCount = 20;
						squatCounter = 0;
						return;
					}
					squatCounter = 0;
					myAction = "stand";
				}
				
				// The rider becomes airborne only after more than 10 steps with no surface, so
				// short bumps keep the ground state.
				if (myAirCount > 10 && mySurface == "") myAction = "inair";
			}
			
			
			
			
			
			if (myAction == "inair" || myAction == "grab") {
				myVolume = 0.1f;
				
				// Cleared every frame, so the model rotates only while rotation input is held.
				flip = 0;
				spin = 0;
				
				// Rotation check
				if (gameControl.remoteControl.status == "screen") myRotateID = gameControl.remoteControl.rotateID;
				else if (eInput.controlType != "touch"){
					myRotateID = 10;
					if (eInput.leftJoyY > 0.75) myRotateID = 0;
					if (eInput.leftJoyY < -0.75) myRotateID = 1;
					if (eInput.R1) myRotateID = 2;
					if (eInput.L1) myRotateID = 3;
				} else if (rotateControl != null) myRotateID = rotateControl.GetRotateID();
				else {
					myRotateID = 10;
					//	Keyboard
					if (Input.GetKey(KeyCode.Space)){
						if (Input.GetKey(KeyCode.UpArrow)) myRotateID = 0;
						if (Input.GetKey(KeyCode.DownArrow)) myRotateID = 1;
						if (Input.GetKey(KeyCode.RightArrow)) myRotateID = 2;
						if (Input.GetKey(KeyCode.LeftArrow)) myRotateID = 3;
					}
				}
				
				//	Get our flip/spin directions... some rotations are exlusive and could be cleaned up
				
				if (myRotateID == 0) flip = 1;
				if (myRotateID == 1) flip = -1;
				if (myRotateID == 2) spin = 1;
				if (myRotateID == 3) spin = -1;
				
				
				if (spin != 0) {
					
					spinTime += Time.deltaTime;
					
					// 360 × 0.75 gives 270 degrees per second, so a full spin takes about 1.33
					// seconds. Each full turn past 360 adds one to the multiplier.
					playerModel.transform.RotateAround(this.transform.position, this.transform.up, (360 * Time.deltaTime) * spin * .75f);
					spinAngle += (360 * Time.deltaTime) * spin * .75f;
					//Rotate 360
					if (spinAngle > 360 || spinAngle < -360) {
						spinAngle %= 360;
						myGrabMult ++;
						myGrabList += "Rotate";
					}
				}
				
				
				if (flip != 0) {

					flipTime += Time.deltaTime;
					
					playerModel.transform.RotateAround(this.transform.position, this.transform.right, (360 * Time.deltaTime) * flip * .75f);
					flipAngle += (360 * Time.deltaTime) * flip * .75f;
					//Rotate 360
					if (flipAngle > 360 || flipAngle < -360) {
						flipAngle %= 360;
						myGrabMult ++;
						myGrabList += "Flip";
					}
				}
				
				lastiPhoneAccel = Input.acceleration;
				
			}
			else if (myAction == "wipeout" || myAction == "land") {
				myVolume = 1;
			} else if (myTurn != "") {
				
				// Turning raises the volume by 0.02 per frame and going straight lowers it by
				// 0.04, so it climbs from 0.25 to 1 in about 38 turning frames.
				myVolume = Mathf.Clamp(myVolume + 0.02f, 0.25f, 1);
			} else {
				myVolume = Mathf.Clamp(myVolume - 0.04f, 0.25f, 1);
			}
			if (gameControl.soundfxOff) audio.volume = 0;
			else audio.volume = myVolume;
			
			AdjustAngle();
			
		}//!GameControl.status 0
	}//update
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// All counters here count physics steps, so every step threshold in this class depends on the
	/// fixed timestep.
	/// </summary>
	public void FixedUpdate() {
		if (gameControl.status == 0) return;
		
		myWipeCount -= 1;
		myAirCount += 1;
		myGrabCount += 1;
		edgeLock -= 1;
		
		
		if (myAction == "grind") {
			// Places the rider on the rail's forward line at its current distance along the rail
			// from its origin, points it along the rail while keeping its speed, then lifts it 1.3 units.
			float distPath = Vector3.Dot(this.transform.position - grindTransform.position, grindTransform.forward);
			this.transform.position = grindTransform.position + (grindTransform.forward * distPath);
			this.transform.forward = grindVector;
			this.rigidbody.velocity = grindVector * this.rigidbody.velocity.magnitude;
			this.transform.position = this.transform.position + (this.transform.up * 1.3f);
		}
		
		
		if (gameControl.remoteControl.status == "screen") {
			myTurnInput = gameControl.remoteControl.accelY;
		}
		else {
			int forceMulti = 1;
			
			// Check our turn input
			myTurnInput = 0;
			myTurnInput = Input.GetAxis("Horizontal");
			if (eInput.controlType != "touch") myTurnInput = eInput.leftJoyX * 0.75f;
			else if (gameControl.controls == "head") {
				if (HeadTrackingReceiver.lastEvent != null && HeadTrackingReceiver.lastEvent.isTracking) {
					// The tracked x is scaled by 7, squared and given back its sign. Example: 0.1
					// gives 0.49, and 0.15 gives 1.1025, which is clamped to 0.7 on the ground, or
					// to 1 by the later clamp and then halved in the air.
					float headInput = Mathf.Pow (HeadTrackingReceiver.lastEvent.x * 7, 2) * Mathf.Sign(HeadTrackingReceiver.lastEvent.x);
					if (myAction != "inair" && myAction != "grab") headInput = Mathf.Clamp(headInput, -.7f, .7f);
					myTurnInput = headInput;
				} else myTurnInput = Input.acceleration.x * forceMulti;
			} else myTurnInput = Input.acceleration.x * forceMulti;
			
			if (gameControl.inverted) myTurnInput = -myTurnInput;
		}
		myTurnInput = Mathf.Clamp(myTurnInput, -1, 1);
		
		if (myAction == "inair" || myAction == "grab") myTurnInput *= 0.5f;
		if (myAction == "wipeout") myTurnInput = 0;
		
		
		
		
		// The score clears on exactly step 40 and grows only after it. Example: 50 steps of
		// "inair" with a flip held add 50 × 4 = 200. Grabs and grinds add 5 per step.
		if (myAirCount == 40) jumpScore = 0;
		else if (myAirCount > 40) {
			if (myAction == "inair") {
				if (spin != 0) jumpScore += 2;
				if (flip != 0) jumpScore += 3;
				jumpScore += 1;
			} else if (myAction == "grab") jumpScore += 5;
			else if (myAction == "grind") {
				grindCount++;
				jumpScore += 5;
				
				// Fires once per rail piece, because AdjustGrind resets grindCount when the rail
				// changes.
				if (grindCount == 20) {
					myGrabMult++;
				}
			}
		}
		
		
		if (rigidbody.velocity.magnitude < 5) myTurnInput *= 0.2f; // ease turning when stopping
		
		myTurn = "";
		
		// Inputs within ±0.1 are a dead zone. turnCount counts consecutive turning steps, and
		// SprayShow needs at least 10. Turning also slows the board by up to 5 units of backward
		// force.
		if (myTurnInput > 0.1f || myTurnInput < -0.1f) {
			turnCount++;
			if (edgeLock < 0 && myAction != "grind") {
				rigidbody.AddRelativeForce(Vector3.right * myTurnInput * turnForce);
				rigidbody.AddRelativeForce(-Vector3.forward * Mathf.Abs(myTurnInput) * 5);
			}
			
			if (myTurnInput > 0) myTurn = "left";
			else myTurn = "right";
		} else {
			turnCount = 0;
		}
		
		
		if (myAction == "wipeout") {
			// A wipeout slides at a fixed speed of 10 in the current direction.
			rigidbody.velocity = rigidbody.velocity.normalized * 10;
		}
		else if (mySurface == "Track") {
			rigidbody.AddRelativeForce(Vector3.forward * forwardForce);
		}
		else {
			rigidbody.AddRelativeForce(Vector3.forward * 5);
		}
		
		if (rigidbody.velocity.magnitude > maxVelocity) rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
		
		
	}
	
	/// <summary>
	/// Uses the x of the last secondary touch only. Example: x 180 gives 0, x 360 gives 1, and x 90
	/// gives -0.5.
	/// </summary>
	public void CheckTouchPad(){
		touchPadInput = 0;
		// Check our left pad
		if (AndroidInput.secondaryTouchEnabled){
			int count = AndroidInput.touchCountSecondary;
			if (count > 0){
				for (int i = 0; i < count; i++){
					Touch touch = AndroidInput.GetSecondaryTouch(i);
					touchPadPosition = touch.position;
					touchPadInput = Mathf.Clamp((touch.position.x - 180) / 180, -1, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Points the rider along its velocity every frame. Below speed 5 the pitch is then zeroed.
	/// </summary>
	public void AdjustAngle () {
		
		float pitch = 0;
		if (rigidbody.velocity.magnitude < 5) pitch = transform.eulerAngles.x;
		transform.forward = rigidbody.velocity.normalized;
		
		
		if (pitch != 0) {
			Vector3 temp = transform.eulerAngles;
			temp.x = 0;
			transform.eulerAngles = temp;
		}
	}
	
	public void LateUpdate () {
		if (skidmarks) {
			// In the air or on a rail the trail index is cleared, so the next skid mark starts a
			// new strip.
			if (myAction == "grind" || myAction == "inair" || myAction == "grab") {
				lastTrailIndex = -1; // clear our last
				if (sprayParticles) SprayShow(false);
			} else if (myAction == "wipeout" || myAction == "land") {
				lastTrailIndex = -1; // clear our last
				if (sprayParticles) {
					// Forcing turnCount to 20 gets past SprayShow's 10-step threshold, so landings
					// and wipeouts always spray.
					turnCount = 20; // show the spray
					SprayShow(true);
					sprayParticles.particleSystem.emissionRate = 50;
				}
			} else {
				if (sprayParticles) {
					if (Mathf.Abs(myTurnInput) > 0.2f) SprayShow(true);
					else SprayShow(false);
				}
				
				// here's the skid marks!
				GameObject tailPoint = myTrail[0];
				GameObject nosePoint = myTrail[1];
				
				Vector3 nosePos = nosePoint.transform.position;
				Vector3 tailPosition = tailPoint.transform.position;
				
				RaycastHit hitSkid = new RaycastHit();
				// Nose and tail points are dropped onto the ground below and raised by 0.1 so the
				// mark sits just above the surface.
				if (Physics.Raycast(nosePos, -Vector3.up, out hitSkid)) {
					nosePos = hitSkid.point + new Vector3(0,0.1f,0);
				}
				
				if (Physics.Raycast(tailPosition, -Vector3.up, out hitSkid)) {
					tailPosition = hitSkid.point + new Vector3(0,0.1f,0);
				}
				
				// skid marks!
				
				float tempIntensity = rigidbody.velocity.magnitude / maxVelocity;
				
				
				
				// The returned index is passed back on the next frame to chain segments into one
				// strip.
				lastTrailIndex = skidmarks.AddSkidMark2(transform.position, transform.up, tempIntensity, lastTrailIndex,nosePos,tailPosition);
				skidmarks.UpdateMesh();			
				
			}
			
			// spray particles
			if (sprayParticles) sprayParticles.particleSystem.emissionRate = Mathf.Clamp(sprayParticles.particleSystem.emissionRate, 0, 100);
		}// skidmarks
		
		
		if (myShadow) {
			if (myAction == "inair" || myAction == "grab") {
				// The shadow layer is switched to 1 only after more than 50 air steps. Every other
				// case sets layer 8.
				if (myAirCount > 50) {
					myShadow.layer = 1;
					return;
				}
			}
			
			myShadow.layer = 8; // ShadowOff
		}
	}
	
	public void SprayShow (bool attach) {
		// Spray attaches only after 10 consecutive turning steps. The turn sign picks which side
		// it faces.
		if (attach && turnCount < 10) attach = false;
		if (attach) {
			sprayParticles.transform.localPosition = new Vector3(0, .3f , .6f);
			if (myTurnInput > 0) sprayParticles.transform.localEulerAngles = new Vector3(0, -110 , 180);
			else sprayParticles.transform.localEulerAngles = new Vector3(0, 110 , 180);
			sprayParticles.particleSystem.emissionRate = 100;
		}
		else sprayParticles.particleSystem.emissionRate = 0;
	}
	
	/// <summary>
	/// On entering a grind, the spin correction is set, flipAngle is cleared and myAirCount is set
	/// to 42, so grind points start at once.
	/// </summary>
	public void AdjustGrind(Transform newTransform){
		if (myAction != "grind") {
			AdjustSpinFlip();
			flipAngle = 0;
			myAirCount = 42;
			myAction = "grind";
		}
		
		// Make the player snap to the rail once
		mySurface = "Grind";
		
		// Snaps only when a different rail piece is reported, so repeated calls for the same rail
		// do not re-center the rider every frame.
		if (grindTransform.position != newTransform.position) {
			//	Prevent some steering because of force and not velocity
			grindCount = 0;
			grindTransform = newTransform;
			grindVector = newTransform.forward;
			
			this.transform.forward = grindVector;
			this.rigidbody.velocity = grindVector * this.rigidbody.velocity.magnitude;
			
			float distPath = Vector3.Distance(this.transform.position, grindTransform.position);
			this.transform.position = grindTransform.position + (grindTransform.forward * distPath);
			
			this.transform.position = this.transform.position + (this.transform.up * 0.9f);
		}
		
	}
	
	/// <summary>
	/// Only the change from a surface to none restarts the air count, so calls while already
	/// airborne do not reset it.
	/// </summary>
	public void NoSurface() {
		if (mySurface != "") {
			myAirCount = 0;
			playerZeroed = false;
		}
		mySurface = "";
	}
	
	public void CheckGround(){
		RaycastHit hitGround = new RaycastHit();
		// The ray starts 2 units up, so a distance of 2.85 means 0.85 below the rider and 3.5
		// means 1.5 below.
		Vector3 upOrigin = this.transform.position + this.transform.up * 2;
		
		int layerMask = 512;
		// Inverting the single-bit mask makes the ray ignore that one layer.
		layerMask = ~layerMask; // reverse our outside layer
		if (Physics.Raycast(upOrigin, -transform.up, out hitGround, 10, layerMask)) {
			if (hitGround.transform.name.IndexOf("Grind") != -1) {
				if (hitGround.distance <= 3.5) AdjustGrind(hitGround.transform);
				else NoSurface();
			}
			else if (hitGround.transform.name == "Track") {
				if (hitGround.distance <= 2.85) mySurface = "Track";
				else NoSurface();
				
			} 
			else if (hitGround.transform.name == "MoveTrigger" || hitGround.transform.name == "TopEndTree" || hitGround.transform.name == "Pickup") {
				// WE DONT WANT TO REACT TO THIS THING
				// Or Pickups!
			} 
			else {
				if (hitGround.distance <= 2.85) mySurface = "Track";
				else NoSurface();
			}
		}
		else {
			NoSurface();
		}
	}
	
	
	/// <summary>
	/// Touching a rail starts a grind whatever the ray distance.
	/// </summary>
	public void OnCollisionEnter (Collision collisionInfo) {
		if (collisionInfo.transform.name.IndexOf("Grind") != -1) {
			AdjustGrind(collisionInfo.transform);
		}
	}
}

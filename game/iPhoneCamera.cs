/*
 * Drives this camera around target according to GameControl's status and menu. While status is 0,
 * the pause and quit menus freeze time and mute audio. The brief menu does the same and also
 * orbits the camera, and the countdown restores audio and eases the camera behind the target. In
 * other states LateUpdate turns audio back on, and FixedUpdate pulls the camera toward a point
 * height above the target. Start overrides the inspector values for distance, height, lookUpOffset
 * and rotationDamping.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/iPhone Camera")]



public class iPhoneCamera : MonoBehaviour
{
	
	// The target we are following

	public	Transform target;
	
	// The distance in the x-z plane to the target
	public 	float distance		= 3.0f;
	// the height we want the camera to be above the target
	public 	float height		= 2.0f;
	/// <summary>
	/// This is the number of degrees taken off the camera's pitch after it looks at the target;
	/// moveCamera callers pass their own value.
	/// </summary>
	public 	float lookUpOffset	= 15;
	
	public 	float heightDamping	= 10.0f;
	public 	float rotationDamping	= 3.0f;
	
	public	float maxZtilt			= 30;
					
	private Boarder myBoarder;
	
	private float myTimeScale		= 1;
	private float myTurnInput;
	
	private GameControl gameControl;
    private float lookUpOffsetDamped;
    
	private AudioSource myAudioSource;

	private float mySwipeHeight;
	private bool swipeOn;
	 
    // Use this for initialization
    void Start ()
    {
		gameControl			= (GameControl)FindObjectOfType(typeof(GameControl));

		myAudioSource		= (AudioSource)GetComponent(typeof(AudioSource));

        myBoarder 			= (Boarder)FindObjectOfType(typeof(Boarder));
        myTimeScale			= 1;

	    // Audio starts silent. LateUpdate turns the listener back on in the countdown menu or once
	    // status leaves 0.
	    AudioListener.volume		= 0; // muted for start countdown
        
        if (!gameControl.musicOff)
        	audio.Play();
        
        Camera.main.fieldOfView	= 70;
        distance			= 2;
        height				= 1;
        lookUpOffset		= 25;
        rotationDamping		= 2;
	    
		// On a 480-pixel-wide screen, every layer is culled at 150 units except layer 14, which is
		// kept out to 1500.
		if (Screen.width == 480) {	// iPhone 3GS
			float[] distances   		= new float[32];
		  	for (int layer = 0; layer < distances.Length; layer++) {
		  		distances[layer] = 150;
		  	}
		  	distances[14] 				= 1500;
		  	Camera.main.layerCullDistances = distances;
		}
    }
	
	/// <summary>
	/// Orbits the camera by touch drag. The first touch that begins only arms swipeOn. Later frames
	/// take the delta of the last moved or stationary touch: the x delta turns the yaw and the y
	/// delta raises the wanted height.
	/// </summary>
	void SwipeCamera() {
		// swipe camera around player
		
		float x, y;
		x					= 0;
		y					= 0;
		
		if (swipeOn) {
			foreach (Touch touch in Input.touches) {			
				if ((touch.phase == TouchPhase.Moved) || (touch.phase == TouchPhase.Stationary)) {
					x			= touch.deltaPosition.x;
					y			= touch.deltaPosition.y;
				}
			}
		}
		else {
			foreach (Touch touch in Input.touches) {			
				if (touch.phase == TouchPhase.Began) {
					swipeOn		= true;
					break;
				}				
			}
		}

		float angle			= transform.eulerAngles.y - x;
		
		mySwipeHeight		+= y;
		
		// The camera rises 0.025 units per pixel of y delta and is kept between the target's
		// height and 3 units above it.
		transform.position		= new Vector3(transform.position.x, Mathf.Clamp(transform.position.y + y * 0.025f, target.position.y, target.position.y + 3), transform.position.z);
		
		moveCamera(angle, distance * 1.8f, 1, 10, mySwipeHeight, 0);	
	}
	
	void RotateCamera() {
		// swipe camera around player
		float angle			= transform.eulerAngles.y - 1;
		// The yaw steps 1 degree per call with full damping, so the camera turns one degree per
		// frame at height 0.35. Height damping 100 times the fallback delta of 0.0333 gives a
		// factor of 3.33, which Lerp clamps to 1, so the height snaps.
		moveCamera(angle, distance * 1.5f, 1, 8, 0.35f, 100);
	}
	
	void AlignCamera() {			
		// aligns camera behind target
		Vector3 wantedPosition 				=  target.position - target.forward * (distance * 2.5f) + new Vector3(0, height, 0);
		float dist							= Vector3.Distance (wantedPosition, transform.position);
		
		if (Mathf.Abs(dist) <= 0.1f)
			return;
		
		transform.LookAt(wantedPosition);
		transform.Translate(Vector3.forward * 0.0333f * dist);
		transform.LookAt(target.position + new Vector3(0, height, 0));
	}
	
	public void LateUpdate() {
		// When status is 0 and the menu is not one of those named, the camera is left where it is.
		if (gameControl.status == 0) {	// 0 = start, 1 = play, 2 = dead 
        	if (gameControl.menu == "pause" || gameControl.menu == "quit") {
				Time.timeScale		= 0;
			    AudioListener.volume	= 0;
			}
        	else if (gameControl.menu == "brief") {
				Time.timeScale		= 0;
			    AudioListener.volume	= 0;
			    
			    RotateCamera();			    
			}
        	else if (gameControl.menu == "countdown") {
			    AudioListener.volume	= 1;
			    AlignCamera();
			}
		}
		else {
	       	// During play, mySwipeHeight and swipeOn are reset every frame, so a later swipe
	       	// starts again from height.
	       	if (AudioListener.volume == 0)
	        	AudioListener.volume	= 1;
	        	
	        //	regular
			mySwipeHeight				= height;
			swipeOn						= false;
		}
    }
        
    void FixedUpdate () {
		if (gameControl.status == 0)
			return;
		
		// The target is raised by height for the LookAt and distance calls. Its original y is put
		// back at the end, so the target is not left moved.
		float targetY		= target.position.y;
		target.position		= new Vector3(target.position.x, target.position.y + height, target.position.z);
		
		transform.LookAt (target);
		
		// The camera moves 10 times per second of (three quarters of the gap minus distance). A
		// gap of 8 with distance 2 gives 4, and a gap of 2.67 or less gives no movement.
		float dist							= Vector3.Distance (target.position, transform.position) * 0.75f - distance;
		if (dist < 0)
			dist							= 0;
		
		transform.Translate(Vector3.forward * Time.deltaTime * dist * 10);
		
		transform.LookAt(target);
		
		target.position	= new Vector3(target.position.x, targetY, target.position.z);
	}
	
	/// <summary>
	/// Places the camera myDistance behind the target at the given yaw and eases its height toward
	/// the target's height plus myHeight. It then looks at the target, applies z tilt from
	/// myTurnInput and raises the view by myLookUpOffset.
	/// </summary>
	public void moveCamera(float wantedRotationAngle, float myDistance, float myRotDamping, float myLookUpOffset, float myHeight, float myHeightDamping) {
		var deltaTime 						= Time.deltaTime;
		
		// With Time.timeScale at 0, as in the brief menu, deltaTime is 0; a fixed 0.0333 keeps the
		// height and tilt easing moving.
		if (deltaTime == 0)
			deltaTime						= 0.0333f;
		
		var wantedHeight 					= target.position.y + myHeight;

		// Calculate the current rotation angles
		var currentRotationAngle 			= transform.eulerAngles.y;
		var currentHeight					= transform.position.y;
		
		// transform.rotation
		var tilt							= -myTurnInput * maxZtilt;
		var oldAngleZ						= transform.eulerAngles.z;
		
		var angleZ							= Mathf.LerpAngle(oldAngleZ, tilt, deltaTime);
				
		// Damp the rotation around the y-axis
		currentRotationAngle 				= Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, myRotDamping);
	
		// Damp the height
		currentHeight 						= Mathf.Lerp (currentHeight, wantedHeight, myHeightDamping * deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation 				= Quaternion.Euler (0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position	 				= target.position;
		transform.position 					-= currentRotation * Vector3.forward * myDistance;
	
		// Set the height of the camera
		transform.position 					= new Vector3(transform.position.x, currentHeight, transform.position.z);
	
		// Always look at the target	
		transform.LookAt (target);
		
		// Set z tilt
		transform.eulerAngles				= new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angleZ);
		
		// Adjust viewing angle
		var	pitch							= transform.eulerAngles.x - myLookUpOffset;
		
		transform.eulerAngles				= new Vector3(pitch, transform.eulerAngles.y, transform.eulerAngles.z);
		
		// if gameover, camera up at speed
		if (gameControl.status == 2)
			transform.Translate(Vector3.left * 30 * deltaTime);
	}
}

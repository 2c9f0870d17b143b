/*
 * Runs a collectible that spins and can turn to face the camera. It is collected by trigger
 * contact or when Player1 comes within pickupDist. Collecting plays a sound, spawns an optional
 * explosion that follows the player, adds score and mission pickups, and puts the object into a
 * waiting state. Status 1 is active, 2 is waiting and 0 is destroyed. After 50 frames the pickup
 * comes back, but only if the player is not within 30 units in height. A TextMesh on the object
 * makes it a letter that shows the next letter of missionWord.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	
	public Vector3 spinVector		= new Vector3(0, 90, 0);
	public int score				= 1000;
	public float pickupDist			= 5;
	
	public bool missionPickup		= true;
	public bool showHint;
	
	public AudioClip audioPickup;

	public bool hide				= true;
	
	public bool rotateToGround;
		
	private GameObject myPlayer;
    private GameControl gameControl;
	
	private TextMesh myTextMesh;
	private int pickupCount;
	private bool letter;
	private int myCounter;
	
	public Explosion explosion;
	
	private int status				= 1;
	
	private Vector3 pivotPoint		= Vector3.zero;
	private Quaternion origRotation;
	private Quaternion fallRotation;
	
	public bool faceCamera;
	private Vector3 origEulerAngles;
	
	void Awake() {		
		pivotPoint			= transform.position;
		origRotation		= transform.rotation;
		
		fallRotation		= Quaternion.identity;
		fallRotation.eulerAngles	= new Vector3(90,0,0);
	}
	
    void Start () {
        myPlayer 		= GameObject.Find("Player1");
        gameControl 	= (GameControl)FindObjectOfType(typeof(GameControl));
        
        if (gameControl.soundfxOff)
	        audio.volume = 0;
        else
			audio.volume = 1;

		myTextMesh		= (TextMesh)GetComponent(typeof(TextMesh));
		if (myTextMesh)
			letter		= true;
	}
						
    void OnTriggerEnter (Collider other) {
    	if (status == 1)
    		Collect();
    }
    		
    void Update () {
		// The counter drops every frame. The restore check below fires only when it reaches
		// exactly 0, after Collect set it to 50.
		pickupCount--;
		
		if (letter) {
		    myCounter++;
		    // The letter is refreshed every 10 frames. Once missionPickups reaches the word length
		    // the letter is destroyed. Otherwise it shows the letter at that index, so "crazy"
		    // after 2 pickups shows "a".
		    if (myCounter >= 10) {
				myCounter					= 0;
				if (gameControl.missionPickups >= gameControl.missionWord.Length) {
					Destroy(gameObject);
					status							= 0;
					return;
				}
				myTextMesh.text					= string.Empty + gameControl.missionWord[gameControl.missionPickups];
			}
		}

		if (status == 2) {
			// waiting for restoration
			if (pickupCount == 0) {
				if (hide) {	
					// A hidden pickup sits 2000 units below its spot, so 2000 is added back before
					// comparing with the player's height. A player within 30 units delays the
					// return by another 50 frames.
					if (Mathf.Abs(transform.position.y + 2000 - myPlayer.transform.position.y) < 30) {
						pickupCount					= 50;
						return;
					}
				}
				else if (Mathf.Abs(transform.position.y - myPlayer.transform.position.y) < 30) {
					pickupCount					= 50;
					return;
				}
				
				status							= 1;

				// Hint pickups are used once and are destroyed instead of coming back.
				if (showHint) {
					Destroy(gameObject);
					status						= 0;
				}
				else {
					if (hide)				
				        transform.position		=transform.position + new Vector3(0, 2000, 0);

					if (rotateToGround)
						transform.rotation		= origRotation;
				}
			}
			else if ((pickupCount > 0) && rotateToGround) {
				float angle					=  Quaternion.Angle(transform.rotation, origRotation);
				if (angle <= 90)
					transform.Rotate(Vector3.right * 300 * Time.deltaTime);
			}
			
			return;
		}
			
		if (spinVector != Vector3.zero)
			transform.Rotate(spinVector * Time.deltaTime);	
        			
        if (faceCamera) {
			origEulerAngles				= transform.eulerAngles;
			transform.LookAt(Camera.main.transform);
			transform.eulerAngles		= new Vector3(origEulerAngles.x, transform.eulerAngles.y, origEulerAngles.z);
		}
		       	
        // A zero pickupDist leaves collection to the trigger alone.
        if (pickupDist == 0)
        	return;
        	
        float dist			= Vector3.Distance(transform.position, myPlayer.transform.position);
		if (dist < pickupDist)
            Collect();
    }

    void Collect() {
    	gameControl.PlayAudioClipPitch(audioPickup, 0.5f, 1);

		if (explosion) {
			Explosion explode		= (Explosion)Instantiate(explosion, transform.position + new Vector3(0, 2, 0), Quaternion.identity);	
			explode.followObject	= myPlayer;
		}
		
		gameControl.updateScore(score);

		if (missionPickup)
			gameControl.updatePickups(1);
			
		if (showHint)
			gameControl.showHint();

		pickupCount					= 50;
		status						= 2;
		
		if (hide)
	        transform.position		=transform.position - new Vector3(0, 2000, 0);
	}
}

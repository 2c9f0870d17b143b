/*
 * Places this renderer as a ground shadow under followObject after each frame's movement. It casts
 * a ray down from 2 units above the object.
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour {
	
	public GameObject followObject;
	private Transform modelTransform;
	
	private Vector3 myOffset			= new Vector3(0, 0, 0);
	private RaycastHit hit;
	
	private int layerMask;
	
	void Awake() {
		if (followObject)
			modelTransform		= followObject.transform;

		// The inverted mask covers every layer except 9, so the ray passes through objects on that
		// layer.
		layerMask	= 1 << 9;
		layerMask	= ~layerMask;
	}
	
    void LateUpdate() {
        if (modelTransform)
        	CheckGround();
	}
	
	void CheckGround() {
		Vector3 origin					= modelTransform.position + Vector3.up * 2.0f;	
	    if (Physics.Raycast(origin, -Vector3.up, out hit, 200.0f, layerMask)) {
	        // The ray starts 2 units up, so a hit farther than 2.1 means the object is more than
	        // 0.1 off the ground. Only then is the shadow shown, lifted 0.2 along the normal,
	        // fitted to the slope and turned to the object's heading.
	        if (hit.distance > 2.1f) {
				renderer.enabled		= true;
					        	        
	        	transform.position		= hit.point + hit.normal * 0.2f;
	        	transform.up			= hit.normal;
	        	
				transform.eulerAngles	= new Vector3(transform.eulerAngles.x, modelTransform.eulerAngles.y,
                                                 transform.eulerAngles.z);				
	        }
	        else
				renderer.enabled		= false;
		}
    	else
    		renderer.enabled			= false;
    }
}

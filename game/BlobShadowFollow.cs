/*
 * A shadow object is kept on the ground below the followed model. After each frame's movement, a
 * ray is cast down from 2 units above the model, and the shadow sits 1.5 units off the hit surface
 * along its normal. It then tilts to match that normal and copies the model's yaw; if nothing is
 * hit within 200 units, its renderer is hidden.
 */
using UnityEngine;

[System.Serializable]
public class BlobShadowFollow : MonoBehaviour {

	public GameObject followObject;
	public Transform modelTransform;
	private Vector3 myOffset = new Vector3(0,0,0);
	
	private RaycastHit hit;
	private int layerMask;

	public virtual void Awake () {
		
		//remove from game on low performance
		Destroy(gameObject);
		
		if (followObject) {
			//grab main transform of model
			modelTransform = followObject.transform;
		}
		
		
		// After the inversion below, the mask lets the ray hit every layer except layer 2.
		layerMask = 1 << 2;
		
		//invert mask	 
		layerMask = ~layerMask; 
	}
	
	public virtual void LateUpdate () {
		//checks at end of frame to know when model update done
		if (modelTransform) {
			CheckGround();	
		}
		
	}
	
	public virtual void CheckGround () {
		
		//lift object 2 off the ground
		Vector3 liftedPosition = modelTransform.position + Vector3.up * 2.0f;			
		
			
		if(Physics.Raycast(liftedPosition, -Vector3.up, out hit,  200.0f, layerMask)) {
			
			transform.position = hit.point + (hit.normal*1.5f);
			
			transform.up = hit.normal;
			
			//copy models up vector after aligning transform
			//manually change rotation of yaw axis to match
			float yRotation = modelTransform.eulerAngles.y;
			// Aligning up first and then overwriting only y keeps the surface tilt while matching
			// the model's heading.
			Vector3 tempEuler = transform.eulerAngles;
			tempEuler.y = yRotation;
			transform.eulerAngles = tempEuler;
				
		} else {
			//if there is no collision, turn shadow off
			renderer.enabled = false;
		}
	
	}


	public virtual void Main () {}
}

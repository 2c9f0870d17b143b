/*
 * Tips the object forward around its starting position at 90 degrees per second until it has tipped
 * 90 degrees from upright.
 */
using UnityEngine;

public class RotateToGround : MonoBehaviour {
	
	private Vector3 pivotPoint	= Vector3.zero;
	
	void Awake() {
		pivotPoint		= transform.position;
	}

    void Update () {
    	float tipped = Vector3.Angle(transform.up, Vector3.up);
    	if (tipped < 90)
    		transform.RotateAround(pivotPoint, Vector3.right, Mathf.Min(90 * Time.deltaTime, 90 - tipped));
	}
}

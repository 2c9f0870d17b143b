/*
 * Tips the object forward around its starting position at 90 degrees per second until its x Euler
 * angle reaches 90.
 */
using UnityEngine;

public class RotateToGround : MonoBehaviour {
	
	private Vector3 pivotPoint	= Vector3.zero;
	
	void Awake() {
		pivotPoint		= transform.position;
	}

    void Update () {
    	if (transform.eulerAngles.x < 90)
    		transform.RotateAround(pivotPoint, Vector3.right, 90 * Time.deltaTime);
	}
}

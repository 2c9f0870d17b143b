/*
 * Each frame, the object turns toward the main camera around its vertical axis only, and its x and
 * z rotation are put back after LookAt.
 */
using UnityEngine;

[System.Serializable]
public class AlwaysFaceCamera : MonoBehaviour {

	private Vector3 origEulerAngles;

	public virtual void Update () {
		
			origEulerAngles = transform.eulerAngles;
			transform.LookAt (Camera.main.transform);
			transform.eulerAngles = new Vector3(origEulerAngles.x, transform.eulerAngles.y, origEulerAngles.z);
		
	}


	public virtual void Main () {}
}

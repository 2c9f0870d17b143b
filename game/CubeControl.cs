/*
 * Each frame reads RemoteControl.inputData as "rotation:button". The first value spins the cube
 * and the second sets its material colour.
 */
using UnityEngine;

public class CubeControl : MonoBehaviour {

	public RemoteControl remoteControl;
	
	public void Awake() {
		remoteControl	= (RemoteControl)FindObjectOfType(typeof(RemoteControl));
	}
	
    void Update () {

		string[] values			= remoteControl.inputData.Split(char.Parse(":"));
		// Only a string with two parts is used; "0.25:1" turns 25 degrees per second and sets
		// green. Setting sharedMaterial changes every object that uses that material.
		if (values.Length == 2) {
			transform.Rotate(Vector3.up * float.Parse(values[0]) * Time.deltaTime * 100);
			
			if (values[1] == "0")
				renderer.sharedMaterial.color		= Color.red;
			else if (values[1] == "1")
				renderer.sharedMaterial.color		= Color.green;
			else if (values[1] == "2")
				renderer.sharedMaterial.color		= Color.yellow;
			else if (values[1] == "3")
				renderer.sharedMaterial.color		= Color.blue;
			else
				renderer.sharedMaterial.color		= Color.white;
			
		}
    }
}

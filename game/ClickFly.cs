/*
 * Free-flight camera. While it is unlocked, mouse movement turns it, and Fire1, Fire2 or the
 * vertical axis push it forward or back; with no input it eases to a stop. Space toggles the lock
 * and a click unlocks it, and OnGUI shows the current lock state.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Camera-Control/Click-Fly")]
public class ClickFly : MonoBehaviour
{
	public int thrust;

	public int brake;

	public int maxSpeed;

	public int minHeight;

	public int angleMultiplier;

	public float gravity;

	private float speed;

	private Vector3 moveDirection;

	private int lastX;

	private int lastY;

	private int diffX;

	private int diffY;

	private bool lockRot;

	private int lockCounter;

	public ClickFly()
	{
		thrust = 1;
		brake = 1;
		maxSpeed = 10;
		minHeight = 1;
		angleMultiplier = 180;
		moveDirection = Vector3.zero;
		lockRot = true;
		lockCounter = 1;
	}

	public virtual void Update()
	{
		lockCounter++;
		// lockCounter debounces the toggle: another switch needs more than 30 frames, because
		// GetButton stays true while the button is held.
		if (Input.GetButton("Jump") && lockCounter > 30)
		{
			lockCounter = 1;
			if (lockRot)
			{
				lockRot = false;
			}
			else
			{
				lockRot = true;
			}
		}
		if (Input.GetButton("Fire1") || Input.GetButton("Fire2"))
		{
			if (lockRot)
			{
				if (lockCounter > 30)
				{
					lockCounter = 1;
					lockRot = false;
				}
			}
		}
		if (lockRot)
		{
			return;
		}
		float mouseX = Input.GetAxis("Mouse X");
		float mouseY = Input.GetAxis("Mouse Y");
		diffX = (int)(mouseX - lastX);
		diffY = (int)(mouseY - lastY);
		transform.Rotate(0f, mouseX * angleMultiplier * Time.deltaTime, 0f);
		transform.Rotate(-mouseY * angleMultiplier * Time.deltaTime, 0f, 0f);
		// Roll is zeroed every frame so that repeated yaw and pitch rotations cannot tilt the
		// horizon.
		Vector3 localEulerAngles = transform.localEulerAngles;
		localEulerAngles.z = 0;
		transform.localEulerAngles = localEulerAngles;
		// Speed grows by thrust each frame up to maxSpeed, or drops down to -maxSpeed. With no
		// input it loses a tenth per frame, for example 10, then 9, then 8.1.
		if (Input.GetButton("Fire1") || Input.GetAxis("Vertical") > 0f)
		{
			speed += thrust;
			if (speed > maxSpeed)
			{
				speed = maxSpeed;
			}
		}
		else if (Input.GetButton("Fire2") || Input.GetAxis("Vertical") < 0f)
		{
			speed -= thrust;
			if (speed < -maxSpeed)
			{
				speed = -maxSpeed;
			}
		}
		else
		{
			speed -= speed / 10f;
		}
		Quaternion rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
		moveDirection = rotation * Vector3.forward;
		moveDirection *= speed;
		moveDirection.y -= gravity * Time.deltaTime;
		transform.position += rotation * Vector3.forward * speed * Time.deltaTime;
		lastX = (int)mouseX;
		lastY = (int)mouseY;
	}

	public virtual void OnGUI()
	{
		if (lockRot)
		{
			GUI.Label(new Rect(10f, Screen.height - 20, 300f, 20f), "View locked (spacebar or click to unlock)");
		}
		else
		{
			GUI.Label(new Rect(10f, Screen.height - 20, 300f, 20f), "Press spacebar to lock view");
		}
	}

	public virtual void Main()
	{
	}
}

/*
 * Shows frames per second on this GUIText, recomputed once per updateInterval from real time so
 * game time scaling does not skew it. Update counts frames and measures time, and OnGUI only
 * prints the result.
 */
using UnityEngine;

// Attach this to a GUIText to make a frames/second indicator.
//
// It calculates frames/second over each updateInterval,
// so the display does not keep changing wildly.
//
// It is also fairly accurate at very low FPS counts (<10).
// We do this not by simply counting frames per interval, but
// by accumulating FPS for each frame. This way we end up with
// correct overall FPS even if the interval renders something like
// 5.5 frames.

public class FPSCounter : MonoBehaviour
{
	public float 		updateInterval;	// 0.5f

	private double		lastInterval; // Last interval end time
	private int 		frames 			= 0; // Frames over current interval
	private float 		fps; // Current FPS

	public FPSCounter(){
		updateInterval 			= 0.5f;

	}


	public virtual void Awake (){
		useGUILayout = false;
	}



	public virtual void  Start (){
		lastInterval 			= Time.realtimeSinceStartup;
		frames 					= 0;
		
		GameControl gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		if (gameControl){
			// Hides the counter unless GameControl asks for it; with no GameControl in the scene
			// it stays visible.
			if (!gameControl.showFPS)
				gameObject.SetActive(false);
		}
	}

	public virtual void OnGUI (){
		guiText.text			= "FPS: " + fps.ToString("f0");
	}

	public virtual void Update (){
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// Frames divided by the actual elapsed time, which may exceed the interval: 30 frames
			// over 0.52 s gives about 57.7, printed as 58.
			fps 				= (float) (frames / (timeNow - lastInterval));
			frames 				= 0;
			lastInterval 		= timeNow;
		}    
	}
}

/*
 * Persistent full-screen loading overlay. fadeOut stores the next scene and raises alpha; when
 * alpha reaches 1, OnGUI loads that scene and starts fading back down to reveal it. All drawing
 * goes through a matrix that scales a 480 by 320 layout to the screen and centres it.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeInOut : MonoBehaviour
{
	public Texture2D fadeOutTexture;

	public float fadeSpeed;

	public GUIStyle loadingText;

	public int drawDepth;

	private string nextScene;

	private float alpha;

	private int fadeDir;

	private int status;

	private Matrix4x4 scaledMatrix;

	private float offsetWidth;

	private float offsetHeight;

	private float screenScale;

	public FadeInOut()
	{
		fadeSpeed = 0.3f;
		drawDepth = 1;
		nextScene = "title";
		alpha = 1f;
		fadeDir = -1;
		status = 1;
		scaledMatrix = Matrix4x4.identity;
		screenScale = 1f;
	}

	public virtual void Awake()
	{
		// Kept across scene loads so the fade-in can continue after LoadLevel.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public virtual void Start()
	{
		ResizeGUI();
		fadeIn();
	}

	public virtual void ResizeGUI()
	{
		// Screens no wider than 3:2 scale by width and centre vertically; wider screens scale by
		// height and centre horizontally. For example, 960x640 gives a scale of 2 with no offset.
		if (Screen.width * 1f / Screen.height <= 1.5f)
		{
			screenScale = Screen.width / 480f;
			offsetHeight = (Screen.height - 320f * screenScale) * 0.5f;
		}
		else
		{
			screenScale = Screen.height / 320f;
			offsetWidth = (Screen.width - 480f * screenScale) * 0.5f;
		}
		scaledMatrix.SetTRS(new Vector3(offsetWidth, offsetHeight, 0f), Quaternion.identity, new Vector3(screenScale, screenScale, screenScale));
	}

	public virtual void OnGUI()
	{
		GUI.matrix = scaledMatrix;
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		GUI.depth = drawDepth;
		if (status == 1)
		{
			// Alpha changes by fadeSpeed*0.1 per OnGUI call, which is 0.03 by default, so going
			// from 0 to 1 takes about 34 calls.
			alpha += fadeDir * fadeSpeed * 0.1f;
			alpha = Mathf.Clamp01(alpha);
			// The texture extends past the 480x320 area on every side to cover the offset margins.
			GUI.DrawTexture(new Rect(-50f, -20f, 580f, 360f), fadeOutTexture);
			GUI.Label(new Rect(0f, 0f, 480f, 320f), "LOADING", loadingText);
			if (fadeDir == 1 && alpha >= 1f)
			{
				fadeDir = -1;
				Application.LoadLevel(nextScene);
			}
		}
	}

	public virtual void fadeIn()
	{
		status = 1;
		fadeDir = -1;
		alpha = 1f;
	}

	public virtual void fadeOut(string whichScene)
	{
		nextScene = whichScene;
		fadeDir = 1;
		alpha = 0f;
		status = 1;
	}

	public virtual void Main()
	{
	}
}

// The host's scenes for the Wi-Fi remote: "Main" (the remote's start: GameControl, RemoteControl with
// its NetworkView, NetworkConnection, built on the first load only, as they are kept), "Remote" (the
// pads: grab, rotate and the one button, laid out for a 480-pixel-wide screen) and "cube" (a test of
// the pad: tilt spins a cube, a pad quadrant colours it).
using System;
using UnityEngine;

public static class RemoteScenes {
	public static void Register() {
		Engine.RegisterScene("Main", () => {
			if (UnityEngine.Object.FindObjectOfType(typeof(NetworkConnection))) return;	// kept from the first load
			StartScenes.Manager(typeof(GameControl));
			StartScenes.Manager(typeof(RemoteControl), typeof(NetworkView));
			StartScenes.Connection();
		});
		Engine.RegisterScene("Remote", () => {
			// Textures: 0-3 the four quadrants or directions, 4 the idle pad; the button shows 0 (pause) while the game plays, else 1 (action).
			Pad("RotatePad", typeof(RemoteRotateControl), new Rect(0, 20, 160, 160))
				.GetComponent<RemoteRotateControl>().textures = Textures("rotateUp", "rotateDown", "rotateRight", "rotateLeft", "rotatePad");
			Pad("GrabPad", typeof(RemoteGrabControl), new Rect(0, 20, 160, 160))
				.GetComponent<RemoteGrabControl>().textures = Textures("grabUpLeft", "grabUpRight", "grabDownLeft", "grabDownRight", "grabPad");
			Pad("RemoteButton", typeof(RemoteButtonControl), new Rect(200, 100, 80, 80))
				.GetComponent<RemoteButtonControl>().textures = Textures("buttonPause", "buttonAction");
		});
		Engine.RegisterScene("cube", () => {
			GameObject pad = Pad("GrabPad", null, new Rect(160, 80, 160, 160));
			pad.GetComponent<GUITexture>().texture = (Texture)Resources.Load("grabPad");
			new GameObject("RemoteControl", typeof(RemoteControl));
			new GameObject("GetInput", typeof(GetInput)).GetComponent<GetInput>().grabGUI = pad.GetComponent<GUITexture>();
			new GameObject("Cube", typeof(Renderer), typeof(CubeControl));
		});
	}

	/// <summary>A screen pad: a GUITexture at the screen's lower left corner, placed by its pixel inset.</summary>
	static GameObject Pad(string name, Type control, Rect inset) {
		GameObject pad = new GameObject(name, typeof(GUITexture));
		pad.GetComponent<GUITexture>().pixelInset = inset;
		if (control != null) pad.AddComponent(control);
		return pad;
	}

	static Texture2D[] Textures(params string[] names) {
		return Array.ConvertAll(names, n => (Texture2D)Resources.Load(n));
	}
}

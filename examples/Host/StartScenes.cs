// The host's scenes "start" (the kept managers) and "title" (the menu camera and the rider model).
using System;
using UnityEngine;

public static class StartScenes {
	public static void Register() {
		Engine.RegisterScene("start", () => {
			Manager(typeof(GameControl), typeof(GamePrefs));
			Manager(typeof(MenuControl));
			Manager(typeof(FadeInOut));
			Manager(typeof(RemoteControl), typeof(NetworkView));
			Connection();
		});
		Engine.RegisterScene("title", () => {
			GameObject boarder = new GameObject("CrazyBoarder", typeof(Animation));
			new GameObject("Board", typeof(Renderer)).transform.parent = boarder.transform;
			new GameObject("Dude", typeof(Renderer)).transform.parent = boarder.transform;
			GameObject cameraObject = new GameObject("MenuCamera", typeof(Camera), typeof(AudioSource), typeof(MenuCamera));
			cameraObject.tag = "MainCamera";
			cameraObject.audio.clip = new AudioClip { name = "music" };
			cameraObject.audio.loop = true;
			cameraObject.transform.position = new Vector3(0, 1.5f, -6);
			Transform[] targets = new Transform[5];
			for (int i = 0; i < targets.Length; i++) {
				targets[i] = new GameObject("CameraTarget" + i).transform;
				targets[i].position = new Vector3(i - 2, 1, 0);
			}
			cameraObject.GetComponent<MenuCamera>().targets = targets;
			new GameObject("ShowPage", typeof(TextMesh), typeof(ShowPage));
		});
	}

	/// <summary>The remote's connection: it announces the game to this machine until the user points it elsewhere.</summary>
	internal static void Connection() {
		Manager(typeof(NetworkConnection)).GetComponent<NetworkConnection>().ip_broadcast = "127.0.0.1";
	}

	internal static GameObject Manager(params Type[] components) {
		GameObject manager = new GameObject(components[0].Name, components);
		manager.AddComponent<AudioSource>();
		return manager;
	}
}

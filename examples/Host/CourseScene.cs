// The host's course: every scene without a builder of its own. One stretch of slope that repeats: the
// rider starts at DummyStart, rides a 10-degree Track (pickups, a tree beside it) to an edge with a
// 25 m drop, lands on the lower Track, crosses the rail GrindRail, a hint crate, and meets MoveTrigger,
// which carries it back up by RampB - RampA. Off the side edges it falls below RampB and restarts.
// Free-ride scenes ("freeroam", "freesanta", "graveyard", "grind", any name that is not a mission) have no
// clock; "missionN" takes its MissionControl values from the table below.
using System;
using UnityEngine;

public static class CourseScene {
	/// <summary>Mission n uses row (n - 1) % 6; every later round of six asks for more (targets × round, +2 pickups a round).</summary>
	static readonly (float clock, int score, int pickups, string word, int silver, int gold, string bonusType, int bonusID)[] Missions = {
		(30, 15000, 0, "", 25000, 35000, "grab", 1),
		(30, 0, 8, "", 12000, 16000, "board", 1),
		(30, 0, 0, "crazy", 12000, 16000, "dude", 1),
		(45, 25000, 0, "", 35000, 45000, "grab", 2),
		(45, 0, 12, "", 20000, 25000, "board", 2),
		(45, 0, 0, "snow", 20000, 25000, "dude", 2),
	};

	/// <summary>The rider's origin rides this high above its board's bottom (Boarder counts the ground as under it within 0.85).</summary>
	const float RideHeight = 0.8f;
	const float Slope = 10, Drop = 25, Period = 410, EdgeZ = 150;
	static readonly float Tan = Mathf.Tan(Slope * Mathf.Deg2Rad);
	public static readonly Vector3 RampA = new Vector3(0, -5, 0);
	public static readonly Vector3 RampB = RampA + new Vector3(0, -(Tan * Period + Drop), Period);

	public static void Register() { Engine.DefaultScene = Build; }

	/// <summary>Height of the track's surface at z (above the edge, then below it).</summary>
	public static float SurfaceY(float z) { return -Tan * z - (z > EdgeZ ? Drop : 0); }
	public static Vector3 OnTrack(float x, float z, float up = 0) { return new Vector3(x, SurfaceY(z) + up, z); }

	static void Build(string scene) {
		int mission = Array.IndexOf(((GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl))).missionNames, scene);
		GameObject environment = new GameObject("Environment");
		new GameObject("RampA").transform.position = RampA;
		new GameObject("RampB").transform.position = RampB;
		new GameObject("DummyStart").transform.position = OnTrack(0, 0, RideHeight);
		Track(environment, -30, EdgeZ);
		Track(environment, EdgeZ, Period + 30);
		// The rail rises out of the lower track: buried at its start, 0.6 above it at its end.
		GameObject rail = Box("GrindRail", OnTrack(0, 300, -0.2f), Mathf.Atan((Tan * 30 - 0.8f) / 30) * Mathf.Rad2Deg, new Vector3(1, 0.3f, 30), false);
		rail.GetComponent<BoxCollider>().center = new Vector3(0, -0.15f, 15);
		rail.transform.parent = environment.transform;
		Box("MoveTrigger", OnTrack(0, Period - 15, 15), 0, new Vector3(60, 30, 2), true);
		Box("Tree1", OnTrack(-6, 60, 6), 0, new Vector3(4, 12, 4), true);
		Box("Tree2", OnTrack(8, 290, 6), 0, new Vector3(4, 12, 4), true);

		GameObject explosion = Engine.CreatePrefab("Explosion", typeof(ParticleEmitter), typeof(Explosion));
		Pickup crate = PickupAt("HintCrate", OnTrack(0, 345, 1));
		crate.showHint = true;
		crate.missionPickup = false;
		crate.explosion = explosion.GetComponent<Explosion>();
		var row = mission < 0 ? default : Missions[mission % Missions.Length];
		int round = mission / Missions.Length + 1;
		foreach (float z in new float[] { 50, 110, 360 }) {
			Pickup pickup = PickupAt("Pickup", OnTrack(0, z, 1));
			if (!string.IsNullOrEmpty(row.word)) pickup.gameObject.AddComponent<TextMesh>();
		}
		MissionControl control = new GameObject("MissionControl", typeof(MissionControl)).GetComponent<MissionControl>();
		control.startMenu = "brief";
		if (mission >= 0) {
			control.clock = row.clock;
			control.score = row.score * round;
			control.pickups = row.pickups == 0 ? 0 : row.pickups + 2 * (round - 1);
			control.pickupName = row.word != "" ? "letters" : row.pickups > 0 ? "pickups" : "";
			if (row.word != "") control.missionWord = row.word;
			control.bronzeScore = row.score * round;
			control.silverScore = row.silver * round;
			control.goldScore = row.gold * round;
			control.bonusType = row.bonusType;
			control.bonusID = row.bonusID;
		}
		else {
			control.bonusType = "board";
			control.bonusID = 1;
		}

		GameObject player = Rider();
		BuildCamera(player);
		BuildHud();
	}

	static GameObject Rider() {
		GameObject player = new GameObject("Player1", typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Boarder));
		player.layer = 9;
		player.transform.position = OnTrack(0, 0, RideHeight);
		player.transform.rotation = Quaternion.Euler(Slope, 0, 0);
		BoxCollider box = player.GetComponent<BoxCollider>();
		box.center = new Vector3(0, 0.5f - RideHeight, 0);
		box.size = new Vector3(0.6f, 1, 1.6f);
		GameObject model = Child(player, "Model", new Vector3(0, -RideHeight, 0), typeof(Animation), typeof(BoarderAnimation));
		model.GetComponent<BoarderAnimation>().parentController = player;
		Child(model, "Board", Vector3.zero, typeof(Renderer));
		Child(model, "Dude", Vector3.zero, typeof(Renderer));
		Boarder boarder = player.GetComponent<Boarder>();
		boarder.playerModel = model;
		boarder.myTrail = new[] { Child(player, "Tail", new Vector3(0, 0.2f - RideHeight, -0.7f)), Child(player, "Nose", new Vector3(0, 0.2f - RideHeight, 0.7f)) };
		boarder.boardTrail = Engine.CreatePrefab("BoardTrail", typeof(Renderer));
		Child(player, "SprayParticles", new Vector3(0, 0.3f, 0.6f), typeof(ParticleSystem));
		new GameObject("Skidmarks", typeof(MeshFilter), typeof(Renderer), typeof(Skidmarks));
		new GameObject("Shadow", typeof(Renderer), typeof(ShadowFollow)).GetComponent<ShadowFollow>().followObject = player;
		new GameObject("GrindParticles", typeof(ParticleEmitter));
		new GameObject("BonusParticles", typeof(ParticleEmitter));
		return player;
	}

	static void BuildCamera(GameObject player) {
		GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource), typeof(iPhoneCamera));
		camera.tag = "MainCamera";
		camera.transform.position = player.transform.position + new Vector3(0, 3, -6);
		camera.GetComponent<iPhoneCamera>().target = player.transform;
	}

	static void BuildHud() {
		GameObject timer = Text("Timer", 0, 0.7f);
		Text("AllInOneGUI", 0.02f, 0.95f, typeof(AudioSource), typeof(AllInOneGUI)).GetComponent<AllInOneGUI>().timeGUI = timer.GetComponent<GUIText>();
		Text("Clock", 0.5f, 0.95f, typeof(Clock));
		Text("Score", 0.8f, 0.95f, typeof(Score)).GetComponent<GUIText>().text = "0";
		Text("PickupGUI", 0.8f, 0.88f, typeof(PickupGUI));
		GameObject jumpBase = Texture("JumpBase", 0.5f, 0.6f, new Rect(-100, -30, 200, 60), typeof(JumpBase));
		Text("JumpMessage", 0.5f, 0.62f, typeof(JumpMessage)).GetComponent<JumpMessage>().jumpBaseGUI = jumpBase.GetComponent<GUITexture>();
		Texture("JumpBonus", 0.5f, 0.8f, new Rect(-32, -16, 64, 32), typeof(JumpBonus));
		Texture("PauseGUI", 1, 1, new Rect(-48, -48, 48, 48), typeof(PauseGUI));
		Texture("InfoButton", 0, 1, new Rect(0, -40, 40, 40), typeof(InfoButton));
		Texture("GrabControl", 0, 0, new Rect(0, 10, 100, 100), typeof(GrabControl));
		Texture("RotateControl", 0, 0, new Rect(10, 10, 100, 100), typeof(RotateControl));
		Text("FPSCounter", 0.02f, 0.05f, typeof(FPSCounter));
	}

	/// <summary>A slope of Track from z0 to z1 (horizontal), 40 m wide and 4 m thick, its top on SurfaceY.</summary>
	static void Track(GameObject environment, float z0, float z1) {
		float dz = z1 - z0, top = -Tan * z0 - (z0 >= EdgeZ ? Drop : 0);
		Vector3 start = new Vector3(0, top, z0), end = start + new Vector3(0, -Tan * dz, dz);
		Box("Track", (start + end) * 0.5f, Slope, new Vector3(40, 4, dz / Mathf.Cos(Slope * Mathf.Deg2Rad)), false).transform.parent = environment.transform;
	}

	/// <summary>A box whose top face is centred on top, pitched down by pitch degrees.</summary>
	static GameObject Box(string name, Vector3 top, float pitch, Vector3 size, bool trigger) {
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.transform.rotation = Quaternion.Euler(pitch, 0, 0);
		go.transform.position = top;
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.center = new Vector3(0, -size.y / 2, 0);
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Pickup PickupAt(string name, Vector3 position) {
		GameObject go = new GameObject(name, typeof(BoxCollider), typeof(AudioSource), typeof(Pickup));
		go.transform.position = position;
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		return go.GetComponent<Pickup>();
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static GameObject Text(string name, float x, float y, params Type[] types) {
		GameObject go = new GameObject(name, typeof(GUIText));
		foreach (Type t in types) go.AddComponent(t);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Texture(string name, float x, float y, Rect inset, Type script) {
		GameObject go = new GameObject(name, typeof(GUITexture), script);
		go.transform.position = new Vector3(x, y, 0);
		go.GetComponent<GUITexture>().pixelInset = inset;
		return go;
	}
}

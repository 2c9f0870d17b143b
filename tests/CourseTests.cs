/*
 * Plays whole missions through the host. Ride loads a scene from the title, clicks Start and every
 * hint or controls screen, waits for status 1 and then takes the Boarder. Until steps the engine
 * one frame at a time against a condition, with a frame cap, and fails if the cap runs out; this
 * lets tests wait for states such as grind or land without fixed timings. Checks read both script
 * fields and the host's show text of what is on screen. Dispose requires that no test leaves a
 * script error.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Riding the course as the host builds it: steering, jumps and tricks, pickups, the HUD, pause and the mission's end.</summary>
public class CourseTests : TestSupport.Fresh {
	GameControl game;
	Boarder rider;

	/// <summary>From the title into the scene, through its brief and hints to the end of the countdown.</summary>
	void Ride(string scene = "mission1") {
		Host.Start();
		Host.Run("frames 150");
		game = Find<GameControl>();
		// A scene missing from missionNames gives −1, which is raised to mission 0.
		game.activeMission = Math.Max(0, Array.IndexOf(game.missionNames, scene));
		Host.Run("load " + scene);
		Host.Run("frames 30");
		Host.Run("click Start");
		// At most nine OK clicks, enough for a run of hints and the controls choice.
		for (int i = 0; i < 9 && (game.menu.StartsWith("hint") || game.menu == "choosecontrols"); i++) Host.Run("click OK");
		Until(() => game.status == 1);
		rider = Find<Boarder>();
	}

	static void Until(Func<bool> done, int frames = 1500) {
		// The default cap is 1500 frames. The final assert repeats the check, so a run that hits
		// the cap fails here.
		for (int i = 0; i < frames && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	public override void Dispose() {
		// The errors are copied before base.Dispose and asserted after it, so the engine is always
		// torn down even when the assertion fails.
		var errors = Engine.Errors.ToArray();
		base.Dispose();
		Assert.Empty(errors);                                                  // no script error in any test
	}

	bool Landed() { return rider.myAction == "land" || rider.myAction == "wipeout"; }

	/// <summary>Runs until the rider lands or wipes out; returns the multiplier it had in the air.</summary>
	int Land() {
		int mult = rider.myGrabMult;
		// The multiplier is read on every frame before the landing, because a landing resets it to
		// the starting value.
		Until(() => { bool done = Landed(); if (!done) mult = rider.myGrabMult; return done; });
		return mult;
	}

	/// <summary>
	/// Off the ground for more than 41 steps, which is past the 40 from which a jump scores.
	/// </summary>
	void OffTheEdge() { Until(() => rider.myAction == "inair" && rider.myAirCount > 41); }

	static string Shown() { return Host.Run("show"); }

	static void Click(string label) {
		Host.Run("click " + label);
		Host.Run("frames 100");
	}

	[Fact]
	public void MissionOneFromTheMenuShowsTheBriefThenHintsCountdownAndPlay() {
		Host.Start();
		Host.Run("frames 200");
		game = Find<GameControl>();
		if (game.menu == "dailytokens") Click("next");
		Click("Play");
		Click("Missions");
		Click("1");
		Assert.Equal("mission1", Application.loadedLevelName);
		Assert.Contains("\"MISSION 1\\n\\nSCORE OVER 15000 POINTS\"", Shown());
		float yaw = Camera.main.transform.eulerAngles.y;
		Vector3 at = Find<Boarder>().transform.position;
		Host.Run("frames 10");
		// During the brief the game stands still: time scale 0 and the rider unmoved, while the
		// camera still turns.
		Assert.Equal(0, Time.timeScale);
		Assert.NotEqual(yaw, Camera.main.transform.eulerAngles.y);
		Assert.Equal(at, Find<Boarder>().transform.position);
		Click("Start");
		Assert.Contains("[hint0]", Shown());
		Host.Run("click OK");
		Host.Run("frames 5");
		Assert.Contains("[startGUI3]", Shown());
		Until(() => game.status == 1);
		Host.Run("frames 5");
		Assert.Equal(1, Time.timeScale);
		// Best score, mission score and mission 1's 15000 target.
		Assert.Contains("GUIText AllInOneGUI: \"0\\n0\\n15000\"", Shown());
		// A tap at the top right corner opens the pause menu.
		Host.Run("tap 460 300");
		Assert.Equal("pause", game.menu);
		Click("Menu");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Equal("missions1", game.menu);
	}

	[Fact]
	public void TiltSteersAndATouchHeldPast15FramesJumpsThenALandingScores() {
		Ride();
		Host.Run("tilt 0.3 0 0");
		Host.Run("frames 10");
		Assert.Equal("left", rider.myTurn);
		Assert.True(rider.rigidbody.velocity.x > 0.5f);
		Host.Run("tilt -0.3 0 0");
		Host.Run("frames 10");
		Host.Run("tilt 0 0 0");
		int score = game.missionScore, pickups = game.missionPickups;
		Host.Run("touch 240 160");
		Host.Run("frames 16");
		Assert.Equal("squat", rider.myAction);
		Host.Run("untouch");
		Host.Run("frames 1");
		Assert.Equal("inair", rider.myAction);
		Land();
		Assert.Equal("land", rider.myAction);
		int points = int.Parse(rider.jumpMessage.Split('\n')[0]);
		Assert.True(points > 0);
		// Each pickup taken during the jump adds 1000 on top of the jump's points.
		Assert.Equal(score + points + 1000 * (game.missionPickups - pickups), game.missionScore);
		Host.Run("frames 1");
		Assert.Contains("JumpMessage: \"" + points + "\\nLANDED", Shown());
		Assert.Contains("GUITexture JumpBase", Shown());
		Host.Run("frames 145");
		// 146 frames after the landing, at 50 a second, the message is still there; by 156 it is
		// gone.
		Assert.NotEqual("", rider.jumpMessage);
		Host.Run("frames 10");                                                 // the message clears after 3 s
		Assert.Equal("", rider.jumpMessage);
		Assert.DoesNotContain("JumpBase", Shown());
	}

	[Fact]
	public void OffTheEdgeAGrabHeldPast30StepsRaisesTheMultiplierAndPopsTheBonus() {
		Ride();
		Assert.Equal(0.1f, GameObject.Find("GrabControl").guiTexture.color.a, 3);
		OffTheEdge();
		Host.Run("frames 25");
		// The grab and rotate pads fade from alpha 0.1 on the ground to 0.5 in the air, and the
		// shadow moves from layer 8 to layer 1 until the landing.
		Assert.Equal(0.5f, GameObject.Find("GrabControl").guiTexture.color.a, 3);   // the pads fade in
		Assert.Equal(0.5f, GameObject.Find("RotateControl").guiTexture.color.a, 3);
		Assert.Equal(1, GameObject.Find("Shadow").layer);
		Host.Run("touch 400 80");                                              // the pad's upper left: grab 0
		Host.Run("frames 1");
		Assert.Equal("grab", rider.myAction);
		Assert.Equal(game.activeGrabs[0], rider.myGrab);
		Assert.Equal(1, rider.myGrabMult);
		Host.Run("frames 31");
		Assert.Equal(2, rider.myGrabMult);
		string screen = Shown();
		Assert.Contains("\\nINDY\"", screen);
		Assert.Contains("GUITexture JumpBonus: [bonusTextures0]", screen);
		Host.Run("untouch");
		int score = game.missionScore, raw = 0;
		Until(() => { if (!Landed()) raw = rider.jumpScore; return Landed(); });
		Assert.Equal("land", rider.myAction);
		// As in BehaviourTests, the landing adds one more air point, then multiplies by the 2
		// gained from the grab.
		Assert.Equal((raw + 1) * 2 + "\nLanded ", rider.jumpMessage);
		Assert.Equal(score + (raw + 1) * 2, game.missionScore);
		Assert.Equal(8, GameObject.Find("Shadow").layer);
	}

	[Theory]
	[InlineData("60 105", 68, "Landed", 2)]                 // the rotate pad's top: a whole front flip
	[InlineData("105 60", 20, "straighten up", 1)]          // its right: a quarter spin, landing sideways
	[InlineData("60 105", 40, "try not to land", 1)]        // 216 degrees of flip: on the head
	[InlineData("400 80", 500, "release your grab", 1)]     // a grab held into the landing
	public void TheRotatePadFlipsAndSpinsAndABadLandingLosesTheJump(string point, int frames, string message, int mult) {
		Ride();
		OffTheEdge();
		int score = game.missionScore;
		Host.Run("touch " + point);
		// The touch is held for the row's frame count or until the rider is down, whichever comes
		// first.
		for (int i = 0; i < frames && !Landed(); i++) Engine.Frame();
		Host.Run("untouch");
		Assert.Equal(mult, Land());
		Assert.Contains(message, rider.jumpMessage);
		if (message == "Landed") Assert.Equal(score + int.Parse(rider.jumpMessage.Split('\n')[0]), game.missionScore);
		else {
			Assert.Equal("wipeout", rider.myAction);
			// Every message other than Landed is a wipeout, and the jump adds nothing to the
			// score.
			Assert.Equal(score, game.missionScore);
		}
	}

	[Fact]
	public void TheRailGrindsWithItsMessageParticlesAndMultiplierAndATreeWipesOut() {
		Ride();
		Until(() => rider.myAction == "grind");                               // riding straight: the drop, then the rail
		Host.Run("frames 1");
		Assert.True(GameObject.Find("GrindParticles").particleEmitter.emit);
		Assert.EndsWith("\nGrind", rider.jumpMessage);
		int score = game.missionScore;
		Assert.Equal(2, Land());                                               // 20 steps on the rail
		Assert.Equal("land", rider.myAction);
		Assert.False(GameObject.Find("GrindParticles").particleEmitter.emit);
		Assert.True(game.missionScore > score);
		// The crate's hint must run out before the rider is moved, or the hint would still hold
		// the screen.
		Until(() => game.hintCounter <= 0);                                    // the crate after the rail shows its hint first
		rider.transform.position = CourseScene.OnTrack(-6, 59, 0.8f);          // into Tree1
		Host.Run("frames 2");
		Assert.Equal("wipeout", rider.myAction);
		Assert.Contains("JumpMessage: \"OUCH!!\"", Shown());
	}

	[Fact]
	public void WithoutSprayOrGrindParticlesTheRiderStillLaysSkidmarksAndGrinds() {
		Action<string> build = Engine.DefaultScene;
		// The scene builder is wrapped so that both particle objects are gone before any script
		// starts; finally restores the builder for later tests.
		Engine.DefaultScene = scene => {
			build(scene);
			UnityEngine.Object.DestroyImmediate(GameObject.Find("SprayParticles"));
			UnityEngine.Object.DestroyImmediate(GameObject.Find("GrindParticles"));
		};
		try { Ride(); }
		finally { Engine.DefaultScene = build; }
		Assert.True(GameObject.Find("Skidmarks").GetComponent<MeshFilter>().mesh.vertexCount > 0);
		Until(() => rider.myAction == "grind");
		Assert.Equal(2, Land());
	}

	[Fact]
	public void PickupsSpellALetterMissionsWordAndTheHintCrateShowsTheHintWithABurstThatFollows() {
		Ride("mission3");
		Assert.Contains("TextMesh Pickup: \"c\"", Shown());
		Until(() => game.missionPickups == 1);
		Assert.Equal(1000, game.missionScore);
		Host.Run("frames 10");
		string screen = Shown();
		Assert.Contains("AllInOneGUI: \"1000\\n1000\\nC----\"", screen);
		Assert.Contains("PickupGUI: \"c\"", screen);
		Assert.Contains("TextMesh Pickup: \"r\"", screen);
		int score = 0, pickups = 0;
		// The score and pickups are noted on every frame before the hint counter turns positive,
		// so they are the values just before the crate.
		Until(() => { bool hint = game.hintCounter > 0; if (!hint) { score = game.missionScore; pickups = game.missionPickups; } return hint; });
		Assert.Equal(score + 1000, game.missionScore);                         // the hint crate: 1000 points, no letter
		Assert.Equal(pickups, game.missionPickups);
		Host.Run("frames 1");
		Assert.Contains("JumpMessage: \"HINT\\nCRAZY PUNK\\nDUDE\"", Shown());
		Explosion burst = Find<Explosion>();
		Vector3 offset = burst.transform.position - rider.transform.position;
		Host.Run("frames 10");
		// Over 10 frames the burst keeps the same offset from the rider within 1 mm.
		Assert.True((offset - (burst.transform.position - rider.transform.position)).magnitude < 1e-3f);
		Host.Run("frames 100");
		Assert.False(Find<Explosion>());                                       // gone after its 2 s
	}

	[Theory]
	[InlineData("freeroam", "FREE", "0 of 0", "0.0")]
	[InlineData("mission1", "15000", "0 of 0", "29.")]
	[InlineData("mission2", "0/8", "0 of 8", "29.")]
	public void TheHudShowsBestAndMissionScoreTheMissionLineTimerAndFpsOnlyWhenAsked(string scene, string line, string pickups, string time) {
		Ride(scene);
		Host.Run("frames 5");
		string screen = Shown();
		Assert.Contains("GUIText AllInOneGUI: \"0\\n0\\n" + line + "\"", screen);
		Assert.Contains("GUIText Timer: \"" + time, screen);
		Assert.Contains("GUIText Clock: \"" + time, screen);
		Assert.Contains("GUIText Score: \"0\"", screen);
		Assert.Contains("GUIText PickupGUI: \"" + pickups + "\"", screen);
		Assert.Contains("GUITexture PauseGUI", screen);
		Assert.DoesNotContain("FPS", screen);
		game.showFPS = true;
		// showFPS takes effect only after the scene is loaded again; the counter reads 50.
		Host.Run("load " + scene);
		Host.Run("frames 30");
		Assert.Contains("GUIText FPSCounter: \"FPS: 50\"", Shown());
	}

	[Fact]
	public void PauseByButtonOrEscapeFreezesAndMutesAndThePauseMenuContinuesHidesOrRestarts() {
		Ride();
		Host.Run("frames 10");
		Host.Run("touch 20 300");                                               // the info corner
		Host.Run("untouch");
		Host.Run("frames 2");
		Assert.Equal("pause", game.menu);
		Assert.Equal(0, game.status);
		Assert.Equal(0, Time.timeScale);
		// Pausing also mutes, with AudioListener.volume at 0, and the rider stays put for the next
		// 20 frames.
		Assert.Equal(0, AudioListener.volume);
		Vector3 at = rider.transform.position;
		Host.Run("frames 20");
		Assert.Equal(at, rider.transform.position);
		Click("Continue");
		Assert.Equal(1, game.status);
		Assert.Equal(1, AudioListener.volume);
		Assert.NotEqual(at, rider.transform.position);
		Host.Run("press escape");
		Assert.Equal("pause", game.menu);
		// GUI.ClickAt clicks the pause screen's top right corner directly, without the frames that
		// Click adds.
		GUI.ClickAt(460, 300);                                                  // the hide-buttons corner
		Host.Run("frames 2");
		Assert.Equal("hidebuttons", game.menu);
		Assert.DoesNotContain("Continue", Shown());
		GUI.ClickAt(200, 200);
		Host.Run("frames 2");
		Click("Restart");
		Assert.Equal("brief", game.menu);
		Assert.Equal(GameObject.Find("DummyStart").transform.position, Find<Boarder>().transform.position);
		Ride("freeroam");
		Host.Run("tap 460 300");
		// Free roam's pause menu has Finish and no Restart.
		Assert.DoesNotContain("Restart", Shown());
		Click("Finish");
		Assert.Equal("title", Application.loadedLevelName);
	}

	[Fact]
	public void TheMoveTriggerCarriesTheRiderBackUpTheCourseAndFallingOffRestartsIt() {
		Ride();
		// RampA − RampB, the step the move trigger carries the rider back by; the camera in
		// BehaviourTests moves by the same amount.
		Vector3 lift = GameObject.Find("RampA").transform.position - GameObject.Find("RampB").transform.position;
		rider.transform.position = CourseScene.OnTrack(0, 370, 0.8f);
		Until(() => Vector3.Distance(Camera.main.transform.position, rider.transform.position) < 10);   // the camera follows
		Vector3 before = rider.transform.position;
		Until(() => rider.transform.position.z < 100);
		Assert.Equal(CourseScene.SurfaceY(rider.transform.position.z) + 0.8f, rider.transform.position.y, 1);
		// The new z lies between the old one plus the lift and 40 m past it, allowing for riding
		// on after the move.
		Assert.InRange(rider.transform.position.z, before.z + lift.z, before.z + lift.z + 40);
		Assert.True(Vector3.Distance(Camera.main.transform.position, rider.transform.position) < 10);   // carried along
		Host.Run("frames 5");
		Assert.Equal("Track", rider.mySurface);
		rider.transform.position = CourseScene.OnTrack(30, 100, 0.8f);          // beside the track
		// 30 m to the side the rider leaves the track and is put back at DummyStart, with no speed
		// and no jump counted.
		Until(() => rider.transform.position == GameObject.Find("DummyStart").transform.position);
		Assert.Equal(Vector3.zero, rider.rigidbody.velocity);
		Assert.Equal((0, 0), (rider.jumpScore, rider.myAirCount));              // the fall is no jump
	}

	[Fact]
	public void CarvingLaysSkidmarksAndSpray() {
		Ride();
		Mesh marks = GameObject.Find("Skidmarks").GetComponent<MeshFilter>().mesh;
		Host.Run("tilt 0.4 0 0");
		Host.Run("frames 15");
		int vertices = marks.vertexCount;
		Assert.True(vertices > 0);
		// Carving sets the spray's emission rate to 100, and riding straight sets it to 0.
		Assert.Equal(100, GameObject.Find("SprayParticles").particleSystem.emissionRate);
		Host.Run("frames 5");
		Assert.True(marks.vertexCount > vertices);
		Host.Run("tilt 0 0 0");
		Host.Run("frames 2");
		Assert.Equal(0, GameObject.Find("SprayParticles").particleSystem.emissionRate);
	}

	[Fact]
	public void SkidmarksHaveTheBoardsWidthAndLinkNoMarkThatIsWrittenOver() {
		Ride("freeroam");
		Mesh marks = GameObject.Find("Skidmarks").GetComponent<MeshFilter>().mesh;
		int before = marks.vertexCount;                                         // laid standing at the start
		Host.Run("frames 100");                                                 // straight for 2 s
		Vector3[] v = marks.vertices;
		Assert.True(v.Length > before);
		// Each mark is four vertices; the cross product of two edges from the first vertex must be
		// non-zero, so no mark has zero width.
		for (int q = before; q < v.Length; q += 4) Assert.True(Vector3.Cross(v[q + 1] - v[q], v[q + 2] - v[q]).magnitude > 1e-3f);
		// 2500 frames is 50 s. Each mark is then checked to span less than 5 m across the ground,
		// so none joins an old mark it has written over.
		Host.Run("frames 2500");                                                // past the ring's 1024 marks
		v = marks.vertices;
		for (int q = 0; q < v.Length; q += 4) {
			Vector3 step = v[q + 2] - v[q];
			Assert.True(new Vector2(step.x, step.z).magnitude < 5);              // over the ground; off the cliff the nose's ray drops
		}
	}

	[Fact]
	public void ThePickupCountShowsAgainAfterAPause() {
		Ride("mission2");
		Host.Run("frames 5");
		Host.Run("press escape");
		Host.Run("click Continue");
		Assert.Contains("GUIText PickupGUI: \"0 of 8\"", Shown());
	}

	[Theory]
	[InlineData("mission1", 0, 14999, "lose", "\"1 points short\"")]
	[InlineData("mission2", 7, 0, "lose", "\"1 pickups missing\"")]
	[InlineData("mission3", 4, 0, "lose", "\"1 letters missing\"")]
	[InlineData("mission1", 0, 15000, "win", "[rankGUI0]")]
	[InlineData("mission1", 0, 25000, "win", "[rankGUI1]")]
	[InlineData("mission1", 0, 35000, "win", "[rankGUI2]")]
	[InlineData("mission2", 8, 0, "win", "[rankGUI0]")]
	[InlineData("mission3", 5, 0, "win", "[rankGUI0]")]
	public void WhenTheClockRunsOutTheMissionIsWonByItsTargetWithTheMedalOfItsScore(string scene, int pickups, int score, string menu, string shown) {
		Ride(scene);
		int tokens = game.tokens;
		game.missionPickups = pickups;
		game.missionScore = score;
		// A clock of 0.1 s runs out within the 20 frames that follow.
		Host.Run("set GameControl GameControl.gameClock 0.1");
		Host.Run("frames 20");
		Assert.Equal(2, game.status);
		Assert.Equal(menu, game.menu);
		Assert.Contains(shown, Shown());
		Click("Next");
		string screen = Shown();
		Assert.Contains("\"Try again\"", screen);
		Assert.Contains("\"Menu\"", screen);
		if (menu == "lose") return;
		Assert.Contains("\"Bonus Items\"", screen);
		Assert.Equal(score, game.scores[game.activeMission]);
		Assert.Equal(game.endMedal, game.medals[game.activeMission]);
		Assert.Equal(1, game.missions[game.activeMission + 1]);
		// A win adds the mission score to the tokens and sets the next mission's entry to 1.
		Assert.Equal(tokens + score, game.tokens);
		Click("Next Mission");
		Assert.Equal(game.missionNames[game.activeMission], Application.loadedLevelName);
		Assert.Equal("brief", game.menu);
	}

	[Fact]
	public void ThreeStarsInEveryMissionUnlockTheGoldItemsWithTheGoldBonusScreen() {
		Ride();
		// Every medal from index 1 on is set to three stars; the 35000 score then earns three
		// stars in this mission as well.
		for (int i = 1; i < game.medals.Length; i++) game.medals[i] = 3;
		game.missionScore = 35000;
		Host.Run("set GameControl GameControl.gameClock 0.1");
		Host.Run("frames 10");
		Assert.Equal(3, game.endMedal);
		// Board 12, outfit 12 and grab 15 become available.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { game.boards[12], game.outfits[12], game.grabs[15] });
		Click("Next");
		Click("Menu");
		Assert.Equal("title", Application.loadedLevelName);
		Host.Run("frames 5");
		// Back at the title, the total of 90 stars is shown.
		Assert.Contains("You earned 90 stars", Shown());
	}
}

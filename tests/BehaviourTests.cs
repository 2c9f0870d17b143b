/*
 * Drives the game through the test host's text commands, such as starting, loading a scene,
 * spawning objects with named components, touches, tilts, keys and frame counts, and checks the
 * scripts' fields and their transforms' placement. Title and Course set up the two starting
 * points. Course parks Player1 disabled and kinematic so a spawned BoarderNEW rides alone.
 * Hovering then holds that rider kinematic 20 m up, so that Set can fix its action, surface and
 * air count by hand and each frame's result comes from those values alone. Dispose requires that
 * no test leaves an engine error. The Triangles tests call its static cache directly and empty it
 * first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The alternative rider, the free-fly camera, the title's camera and page dots, the scenery scripts and the mesh set builder.</summary>
public class BehaviourTests : TestSupport.Fresh {
	/// <summary>
	/// The GameControl found once the title is up; tests read its grab list, scores and multipliers
	/// and write its menu and mission score.
	/// </summary>
	GameControl game;

	void Title() {
		Host.Start();
		Host.Run("frames 300");
		// The title must be the loaded level after these frames, or no later step has the
		// GameControl to work with.
		Assert.Equal("title", Application.loadedLevelName);
		game = Find<GameControl>();
	}

	/// <summary>The free-ride course while playing, Player1 parked aside and still, so the spawned objects have the slope.</summary>
	void Course() {
		Title();
		Host.Run("load graveyard");
		Host.Run("frames 1");
		// Setting the menu to pause before calling unpause makes unpause start from the pause
		// state.
		game.menu = "pause";
		game.unpause();
		GameObject player = GameObject.Find("Player1");
		// With its Boarder off and its body kinematic, Player1 neither moves nor scores, so
		// anything spawned later is the only rider changing game.missionScore.
		player.GetComponent<Boarder>().enabled = false;
		player.rigidbody.isKinematic = true;
		player.transform.position = CourseScene.OnTrack(15, 0);
	}

	BoarderNEW Rider() {
		// The trail object is spawned before the rider, so it already exists when the rider's
		// scripts start and look for it.
		Host.Run("spawn SnowTrail Renderer");
		Host.Run("spawn Rider Rigidbody BoxCollider AudioSource BoarderNEW");
		Host.Run("frames 1");
		return Find<BoarderNEW>();
	}

	/// <summary>A rider held 20 m above the slope: its state is what the test sets, touching nothing.</summary>
	BoarderNEW Hovering() {
		BoarderNEW rider = Rider();
		// Kinematic, so gravity and collisions leave the rider at this height and the ground is
		// never reached unless a test says so.
		rider.rigidbody.isKinematic = true;
		rider.transform.position = new Vector3(0, 20, 0);
		Frames(50);                                                           // past the resetGrab it invokes 1 s after Start
		return rider;
	}

	static void Set(BoarderNEW rider, string action, string surface, int airCount) {
		// These three fields are what each rider step reads to decide between brake, squat, grab,
		// land and wipeout; the surface name "" means off the ground.
		rider.myAction = action;
		rider.mySurface = surface;
		rider.myAirCount = airCount;
	}

	static void Frames(int n) { Host.Run("frames " + n); }
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	public override void Dispose() {
		// The assertion runs inside try so that base.Dispose always tears down the engine, even
		// when an error was logged.
		try { Assert.Empty(Engine.Errors); }
		finally { base.Dispose(); }
	}

	[Fact]
	public void BoarderNEWRidesOlliesGrabsAndScoresItsLanding() {
		Course();
		BoarderNEW rider = Rider();
		Frames(50);                                                           // past the resetGrab it invokes 1 s after Start
		// 50 frames of riding the slope must carry the rider more than 10 m along z.
		Assert.True(rider.transform.position.z > 10);
		Assert.Equal("stand", rider.myAction);
		Assert.True(GameObject.Find("SnowTrail").renderer.enabled);
		Host.Run("touch 380 60");
		Frames(15);
		Assert.Equal("squat", rider.myAction);
		Host.Run("untouch");
		Frames(12);
		Assert.Equal("inair", rider.myAction);
		Assert.False(GameObject.Find("SnowTrail").renderer.enabled);
		Host.Run("touch 100 250");
		Frames(5);
		// Touching the upper left while in the air selects the first active grab.
		Assert.Equal(("grab", game.activeGrabs[0]), (rider.myAction, rider.myGrab));
		Host.Run("untouch");
		game.missionScore = 0;
		int expected = 0;
		// Each pass notes (jumpScore + 1) × myGrabMult before the frame, so when the frame turns
		// the action into land, expected holds the score of that last air step, up to 100 frames.
		for (int i = 0; i < 100 && rider.myAction != "land"; i++) {
			expected = (rider.jumpScore + 1) * rider.myGrabMult;
			Frames(1);
		}
		Assert.Equal("land", rider.myAction);
		Assert.True(expected > 0);
		// A landing adds one more air point before multiplying, so the jump message leads with
		// that product and "Landed ".
		Assert.Equal((expected, expected + "\nLanded "), (rider.jumpScore, rider.jumpMessage));
		Assert.Equal(expected, game.missionScore);
	}

	[Fact]
	public void BoarderNEWSteersByTiltWipesOutOnATreeAndWrapsAtMoveTrigger() {
		Course();
		BoarderNEW rider = Rider();
		Host.Run("tilt 0 -0.6 0");
		Frames(30);
		Assert.Equal("left", rider.myTurn);
		Assert.True(rider.transform.position.x > 0.5f);
		Host.Run("tilt 0 0 0");
		// The first box collider whose name starts with Tree; the rider is put 8 m before it on
		// its line, 0.5 m over the track, at 15 m/s towards it.
		Vector3 tree = Engine.Components<BoxCollider>().First(b => b.name.StartsWith("Tree")).transform.position;
		rider.transform.position = CourseScene.OnTrack(tree.x, tree.z - 8, 0.5f);
		rider.rigidbody.velocity = new Vector3(0, 0, 15);
		Frames(30);
		Assert.Equal(("wipeout", "\nWipeout"), (rider.myAction, rider.jumpMessage));
		// Within these 60 frames the wipeout ends and the rider stands again.
		Frames(60);
		Assert.Equal("stand", rider.myAction);
		// The iPhoneCamera script is turned off so that only the move trigger can shift the
		// camera.
		Find<iPhoneCamera>().enabled = false;
		Transform camera = Camera.main.transform;
		Vector3 cameraBefore = camera.position, offset = GameObject.Find("RampB").transform.position - GameObject.Find("RampA").transform.position;
		rider.transform.position = CourseScene.OnTrack(0, GameObject.Find("MoveTrigger").transform.position.z - 5, 0.5f);
		rider.rigidbody.velocity = new Vector3(0, 0, 20);
		// The rider starts 5 m before MoveTrigger at 20 m/s and is stepped a frame at a time, up
		// to 30, until its z drops to 100 or below.
		for (int i = 0; i < 30 && rider.transform.position.z > 100; i++) Frames(1);
		Assert.True(rider.transform.position.z < 0);
		// The camera is carried by RampA − RampB, the same step as the rider.
		Near(cameraBefore - offset, camera.position);
	}

	[Fact]
	public void BoarderNEWStopsTurningOnceTheTiltIsLetGo() {
		Course();
		BoarderNEW rider = Rider();
		Host.Run("tilt 0 -0.6 0");
		Frames(30);
		Host.Run("tilt 0 0 0");
		Frames(5);
		// The yaw is taken 5 frames after the tilt returns to zero, so any turn still settling is
		// already in it.
		float yaw = rider.transform.eulerAngles.y;
		Frames(60);
		Assert.True(rider.transform.eulerAngles.y <= yaw);                      // the slope may draw it back, the push no further
	}

	[Fact]
	public void BoarderNEWSlowOnTheGroundLiesOnItKeepingItsHeadingAndHidesItsTrail() {
		Course();
		// Putting the track's colliders on layer 11 makes the rider treat the ground as the
		// surface it lies on.
		foreach (BoxCollider box in Engine.Components<BoxCollider>().Where(b => b.name == "Track")) box.gameObject.layer = 11;
		BoarderNEW rider = Rider();
		rider.transform.rotation = Quaternion.Euler(0, 30, 0);
		rider.rigidbody.velocity = Vector3.zero;
		Host.Run("touch 150 60");                                             // brake: stops at 10 m/s or less
		Frames(1);
		// After a single frame the rider's up axis matches the track's normal within 0.01, while
		// its yaw stays at 30° within 29.5 to 31.
		Near(GameObject.Find("Track").transform.up, rider.transform.up);
		Assert.InRange(rider.transform.eulerAngles.y, 29.5f, 31);
		Assert.Equal(Vector3.zero, rider.rigidbody.velocity);
		Assert.False(GameObject.Find("SnowTrail").renderer.enabled);
	}

	[Fact]
	public void BoarderNEWQuadrantsBrakeAndSquatOnTheGroundAndPickTheGrabInTheAir() {
		Course();
		BoarderNEW rider = Hovering();
		Set(rider, "stand", "Track", 0);
		rider.rigidbody.velocity = new Vector3(0, 0, 20);
		Host.Run("touch 150 60");                                             // bottom left
		Frames(2);
		Assert.Equal("stand", rider.myAction);
		// One 0.98 braking factor shows after these two frames: 20 × 0.98 = 19.6, checked to three
		// decimals.
		Assert.Equal(20 * 0.98f, rider.rigidbody.velocity.z, 3);
		Host.Run("touch 380 60");                                             // bottom right
		Frames(1);
		Assert.Equal("squat", rider.myAction);
		rider.rigidbody.velocity = new Vector3(0, 0, 20);
		// A touch on the top half on the ground neither squats nor brakes, so the action returns
		// to stand and the speed stays at 20.
		Host.Run("touch 380 250");                                            // top half: nothing
		Frames(2);
		Assert.Equal("stand", rider.myAction);
		Assert.Equal(20, rider.rigidbody.velocity.z, 3);
		Set(rider, "inair", "", 35);                                          // too early to grab
		Frames(1);
		Assert.Equal(("inair", ""), (rider.myAction, rider.myGrab));
		// Upper left, upper right, lower left and lower right, in the order of game.activeGrabs.
		string[] points = { "100 250", "380 250", "150 60", "380 60" };
		for (int quadrant = 0; quadrant < 4; quadrant++) {
			// An air count of 45 is past the point where a grab is allowed, while 35 above was
			// not.
			Set(rider, "inair", "", 45);
			Host.Run("touch " + points[quadrant]);
			Frames(1);
			Assert.Equal(("grab", game.activeGrabs[quadrant]), (rider.myAction, rider.myGrab));
		}
	}

	[Fact]
	public void BoarderNEWLandingScoresTimesTheMultiplierAfterFortyStepsAndWipesOutInAGrab() {
		Course();
		BoarderNEW rider = Hovering();
		game.missionScore = 0;
		Set(rider, "inair", "", 39);
		rider.jumpScore = 50;
		Frames(1);
		Assert.Equal(0, rider.jumpScore);                                     // a jump scores from its 40th air step
		Set(rider, "inair", "Track", 20);                                     // a hop: no score
		rider.jumpScore = 5;
		Frames(1);
		Assert.Equal(("stand", "", 0), (rider.myAction, rider.jumpMessage, game.missionScore));
		Set(rider, "inair", "Track", 45);
		rider.jumpScore = 10;
		rider.myGrabMult = 3;
		// Example: jumpScore 10 plus this step's 1 gives 11, times multiplier 3 gives 33, and
		// missionScore goes from 0 to 33.
		Frames(1);                                                            // one more air step first: 11
		Assert.Equal(("land", 33, 33), (rider.myAction, rider.jumpScore, game.missionScore));
		// A landing resets the multiplier to the game's starting value.
		Assert.Equal(game.bonusStartMultiplier, rider.myGrabMult);
		Set(rider, "grab", "Track", 45);
		rider.jumpScore = 10;
		Host.Run("touch 100 250");
		Frames(1);
		// A grab still held on touching the track is a wipeout: the jump score drops to 0 and
		// missionScore keeps the 33 from before.
		Assert.Equal(("wipeout", 0, "\nWipeout", 33), (rider.myAction, rider.jumpScore, rider.jumpMessage, game.missionScore));
	}

	[Fact]
	public void BoarderNEWGrabMultiplierCountsEachNewGrabHeldThirtySteps() {
		Course();
		BoarderNEW rider = Hovering();
		// The bonus grab is the second active grab, the upper right quadrant, and the multiplier
		// starts at 1.
		game.bonusGrab = game.activeGrabs[1];
		game.bonusStartMultiplier = 1;
		rider.resetGrab();
		Set(rider, "inair", "", 45);
		rider.jumpScore = 0;
		Host.Run("touch 100 250");
		Frames(30);
		Assert.Equal(1, rider.myGrabMult);
		// 1 + 29 × 5 = 146.
		Assert.Equal(1 + 29 * 5, rider.jumpScore);                            // an air step scores 1, a grab step 5
		Frames(2);
		Assert.Equal(2, rider.myGrabMult);                                    // a new grab held over 30 steps
		Frames(40);
		Assert.Equal(2, rider.myGrabMult);                                    // once a jump
		Host.Run("touch 380 250");                                            // the bonus grab, new: two after 30 steps
		Frames(1);
		Assert.Equal(2, rider.myGrabMult);
		// 1 + 31 = 32 frames into the bonus grab, the multiplier has risen from 2 to 4.
		Frames(31);
		Assert.Equal(4, rider.myGrabMult);
		Assert.EndsWith(" x4", rider.jumpMessage);
		rider.resetGrab();                                                    // first in a jump: one at once, none more for it
		Frames(1);
		Assert.Equal(2, rider.myGrabMult);
		Frames(31);
		Assert.Equal(3, rider.myGrabMult);
	}

	[Fact]
	public void ClickFlyIsLockedUntilAClickThenTheMouseTurnsItAndButtonsPushIt() {
		Title();
		Host.Run("spawn Fly Camera ClickFly");
		Transform fly = GameObject.Find("Fly").transform;
		Host.Run("key up");
		Frames(40);
		// The locked view ignores the up key for all 40 frames, so the position stays at the
		// origin.
		Assert.Equal(Vector3.zero, fly.position);
		Assert.Contains("View locked (spacebar or click to unlock)", Host.Run("show"));
		Host.Run("keyup up");
		Host.Run("touch 0 0");                                                // a click unlocks (Fire1)
		Frames(1);
		Host.Run("touch 50 20");                                              // mouse +50, +20: turns 18° right, 7.2° up
		Frames(1);
		Host.Run("untouch");
		// Both mouse moves scale by 0.36° per unit: 50 × 0.36 = 18 and 20 × 0.36 = 7.2. Upward
		// pitch is negative, and DeltaAngle turns an eulerAngles.x such as 352.8 back into −7.2.
		Near(new Vector3(-7.2f, 18, 0), new Vector3(Mathf.DeltaAngle(0, fly.eulerAngles.x), fly.eulerAngles.y, fly.eulerAngles.z));
		Assert.Contains("Press spacebar to lock view", Host.Run("show"));
		Vector3 start = fly.position;
		Host.Run("key up");
		Frames(20);                                                           // +1 m/s a frame up to 10 m/s
		Host.Run("keyup up");
		Vector3 moved = fly.position - start;
		// The motion must lie along the view's forward axis.
		Near(fly.forward * moved.magnitude, moved);
		// At 50 frames a second, speeds of 1 to 10 m/s and then ten frames at 10 give (55 + 100) ×
		// 0.02 = 3.1 m, inside 3 to 4.
		Assert.InRange(moved.magnitude, 3, 4);
		start = fly.position;
		Host.Run("key LeftAlt");                                               // Fire2: backwards
		Frames(40);
		Host.Run("keyup LeftAlt");
		// LeftAlt is the Fire2 button; after 40 frames the camera must have moved over 1 m against
		// its forward axis.
		Assert.True(Vector3.Dot(fly.position - start, fly.forward) < -1);
		// These 40 frames pass before space is pressed, so the lock is tested after the push has
		// run out.
		Frames(40);
		Host.Run("press space");
		start = fly.position;
		Host.Run("key up");
		Frames(10);
		Assert.Equal(start, fly.position);
		Assert.Contains("View locked", Host.Run("show"));
	}

	[Fact]
	public void MenuCameraLooksAtEachMenusTargetAndTurnsTheRiderOnGrabs() {
		Title();
		Transform camera = Find<MenuCamera>().transform, rider = GameObject.Find("CrazyBoarder").transform;
		Transform[] targets = Find<MenuCamera>().targets;
		(string menu, int target)[] menus = { ("title", 0), ("boards", 1), ("outfits", 1), ("credits", 2), ("instructions", 2), ("grablayout", 3) };
		foreach (var (menu, target) in menus) {
			game.menu = menu;
			Frames(60);
			Assert.Equal(target, Find<MenuCamera>().targetID);
			// After 60 frames the camera's forward must point at that target within 0.001.
			Near((targets[target].position - camera.position).normalized, camera.forward, 0.001f);
		}
		float yaw = rider.eulerAngles.y;
		Frames(10);
		// While grablayout, the loop's last menu, is shown, the rider turns 10° over 10 frames.
		// Repeat wraps the expected yaw into 0 to 360, the range of eulerAngles.
		Assert.Equal(Mathf.Repeat(yaw + 10, 360), rider.eulerAngles.y, 1);
		game.menu = "title";
		Frames(1);
		// Going back to the title sets the rider's yaw to 208° within one frame.
		Assert.Equal(208, rider.eulerAngles.y, 2);
		Host.Run("screen 1024 768");
		Frames(60);
		// A 1024 × 768 screen switches the camera to target 4, which is outside the menu list
		// above.
		Assert.Equal(4, Find<MenuCamera>().targetID);
	}

	[Fact]
	public void ShowPageWritesADotPerItemWithTheChosenOneSet() {
		Title();
		MenuControl menu = Find<MenuControl>();
		TextMesh page = GameObject.Find("ShowPage").GetComponent<TextMesh>();
		game.menu = "boards";
		menu.boardID = 2;
		Frames(1);
		// One digit per board, with the chosen index as 1; with five boards, boardID 2 gives
		// "00100".
		Assert.Equal("001" + new string('0', game.boards.Length - 3), page.text);
		game.menu = "grabs";
		menu.grabID = 0;
		Frames(1);
		Assert.Equal("1" + new string('0', game.grabs.Length - 1), page.text);
		game.menu = "outfits";
		menu.outfitID = game.outfits.Length - 1;
		Frames(1);
		Assert.Equal(new string('0', game.outfits.Length - 1) + "1", page.text);
		game.menu = "title";
		Frames(1);
		// Menus without a list of items show an empty page.
		Assert.Equal("", page.text);
	}

	[Fact]
	public void AlwaysFaceCameraTurnsOnlyItsYawToTheCamera() {
		Title();
		Host.Run("spawn Sign AlwaysFaceCamera");
		Transform sign = GameObject.Find("Sign").transform;
		sign.position = Camera.main.transform.position + new Vector3(10, 0, 0);
		sign.eulerAngles = new Vector3(20, 0, 5);
		Frames(1);
		// The sign is 10 m along +x from the camera, so facing the camera means a yaw of 270°.
		// Pitch 20 and roll 5 must stay as set.
		Near(new Vector3(20, 270, 5), sign.eulerAngles, 0.05f);
	}

	[Fact]
	public void AnimatedTextureShowsTheTileOfTheTimeAndFacesTheCamera() {
		Title();
		Host.Run("spawn Anim Renderer AnimatedTexture");
		GameObject anim = GameObject.Find("Anim");
		anim.GetComponent<AnimatedTexture>().alwaysFaceCamera = true;
		anim.transform.position = Camera.main.transform.position + new Vector3(10, 0, 0);
		for (int n = 0; n < 3; n++) {
			Frames(5);
			// 24 tiles a second, cycling through 12.
			int index = (int)(Time.time * 24f) % 12;
			Material material = anim.renderer.material;
			// The tiles lie in 4 columns and 3 rows, read from the top. Example: index 6 is column
			// 2, row 1, giving offset (0.5, 1 − 1/3 − 1/3 = 1/3).
			Near(new Vector2(index % 4 * 0.25f, 1 - 1 / 3f - index / 4 / 3f), material.GetTextureOffset("_MainTex"), 1e-4f);
			Near(new Vector2(0.25f, 1 / 3f), material.GetTextureScale("_MainTex"), 1e-4f);
		}
		Assert.Equal(270, anim.transform.eulerAngles.y, 1);
	}

	static void Near(Vector2 expected, Vector2 actual, float tolerance) {
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	[Theory]
	[InlineData(960, 640, true)]
	[InlineData(480, 320, false)]
	public void AdjustForFogClearsFogOnTallScreensAndRemovesItself(int width, int height, bool tall) {
		Title();
		Host.Run("screen " + width + " " + height);
		RenderSettings.fog = true;
		Color before = Camera.main.backgroundColor;
		GameObject fog = new GameObject("Fog");
		// The component is added and its color set while the object is inactive, so it first runs
		// with newBackColor already red.
		fog.SetActive(false);
		fog.AddComponent<AdjustForFog>().newBackColor = Color.red;
		fog.SetActive(true);
		Frames(1);
		// 960 × 640 counts as tall, so fog is cleared and the background turns red; at 480 × 320
		// fog and background stay. Either way the Fog object is gone after one frame.
		Assert.Equal(!tall, RenderSettings.fog);
		Assert.Equal(tall ? Color.red : before, Camera.main.backgroundColor);
		Assert.Null(GameObject.Find("Fog"));
	}

	[Fact]
	public void ShadowFollowLiesUnderTheRiderOnlyWhileItIsOffTheGround() {
		Course();
		Transform player = GameObject.Find("Player1").transform, shadow = GameObject.Find("Shadow").transform;
		player.position = CourseScene.OnTrack(0, 20, 3);
		player.rotation = Quaternion.Euler(0, 40, 0);
		Frames(1);
		Assert.True(shadow.renderer.enabled);
		Transform track = GameObject.Find("Track").transform;
		// With the rider 3 m above the track at z 20, the shadow lies 0.2 m above the track along
		// its normal, takes the rider's 40° yaw and takes the track's pitch.
		Near(CourseScene.OnTrack(0, 20) + track.up * 0.2f, shadow.position);
		Assert.Equal(40, shadow.eulerAngles.y, 1);
		Assert.Equal(track.eulerAngles.x, shadow.eulerAngles.x, 1);
		// At 0.05 m above the track the rider counts as on the ground, and the shadow's renderer
		// is off.
		player.position = CourseScene.OnTrack(0, 20, 0.05f);
		Frames(1);
		Assert.False(shadow.renderer.enabled);
	}

	[Fact]
	public void BlobShadowFollowRemovesItself() {
		Title();
		Host.Run("spawn Blob Renderer BlobShadowFollow");
		Assert.NotNull(GameObject.Find("Blob"));
		Frames(1);
		Assert.Null(GameObject.Find("Blob"));
	}

	[Fact]
	public void RotateToGroundTipsForwardAtNinetyDegreesASecondUntilUpright() {
		Title();
		Host.Run("spawn Post RotateToGround");
		Transform post = GameObject.Find("Post").transform;
		Frames(25);
		// At 90° a second and 0.02 s a frame, 25 frames make 45°.
		Assert.Equal(45, post.eulerAngles.x, 1);
		Frames(100);
		Near(Vector3.down, post.forward, 1e-3f);
		Assert.Equal(Vector3.zero, post.position);
		Host.Run("spawn Slow RotateToGround");
		// 90 × 0.02 × 0.7 = 1.26° a step, and 90 / 1.26 ≈ 71.4, so the last step must stop at 90
		// instead of passing it; 150 steps allow 189°.
		Time.timeScale = 0.7f;                                                // steps of 1.26 degrees, none landing on 90
		Frames(150);
		Near(Vector3.down, GameObject.Find("Slow").transform.forward, 1e-3f);
	}

	[Fact]
	public void TrianglesBuildsOneZeroSizeTrianglePerPixelInChunksOf21666() {
		Title();
		Host.Run("spawn Tris Triangles");
		Frames(1);
		Triangles.Cleanup();
		Mesh[] meshes = Triangles.GetMeshes(250, 160);
		// 250 × 160 = 40000 pixels, split into 21666 + 18334 triangles of three vertices each.
		Assert.Equal(new[] { 21666 * 3, 18334 * 3 }, meshes.Select(m => m.vertexCount));
		Assert.Equal(40000, Triangles.currentTris);
		Mesh last = meshes[1];
		// 21666 + 205 = 21871 = 87 × 250 + 121.
		int pixel = 205;                                                      // pixel 21666 + 205: column 121, row 87
		Vector3[] verts = last.vertices;
		Vector2 uv2 = new Vector2(121 / 250f, 87 / 160f);
		// Each vertex sits at uv2 × 2 − 1 with z 1. Vertices 0 and 2 are equal, so each triangle
		// has no area.
		Near(new Vector3(uv2.x * 2 - 1, uv2.y * 2 - 1, 1), verts[pixel * 3]);
		Assert.Equal(verts[pixel * 3], verts[pixel * 3 + 2]);
		Near(uv2, last.uv2[pixel * 3 + 1], 1e-6f);
		Assert.Equal(new[] { 0, 1, 2 }, last.triangles.Take(3));
		Assert.Equal(new[] { Vector2.zero, Vector2.right, Vector2.up }, last.uv.Take(3));
		Assert.Equal(HideFlags.DontSave, last.hideFlags);
	}

	[Fact]
	public void TrianglesReusesItsMeshesWhileTheyLiveAndTheSizeHoldsAndCleanupDestroysThem() {
		// The mesh cache is static and may hold meshes from an earlier test, so it is emptied
		// first.
		Triangles.Cleanup();
		Mesh[] first = Triangles.GetMeshes(10, 10);
		// 5 × 20 is the same 100 pixels as 10 × 10, so the same array comes back.
		Assert.Same(first, Triangles.GetMeshes(5, 20));
		// Once one cached mesh is destroyed, the next call builds a new set even for the same
		// size.
		Object.DestroyImmediate(first[0]);
		Mesh[] second = Triangles.GetMeshes(10, 10);
		Assert.NotSame(first, second);
		Mesh old = second[0];
		Mesh[] third = Triangles.GetMeshes(10, 11);
		Assert.NotSame(second, third);
		Assert.False(old);                                                     // a new size destroys the meshes it replaces
		Mesh mesh = third[0];
		// 10 × 11 = 110 pixels, 330 vertices.
		Assert.Equal(110 * 3, mesh.vertexCount);
		Triangles.Cleanup();
		Assert.Null(Triangles.meshes);
		Assert.False(mesh);
	}
}

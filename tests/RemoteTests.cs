/*
 * Tests the Wi-Fi remote in two ways. Some tests call RemoteControl's RPC handlers directly;
 * others run NetworkConnection over loopback sockets, with Peer playing the other device. Peer
 * exchanges newline-ended text lines, either "rpc <target> <method> <typed arg>" or a plain "bye".
 * Socket traffic arrives on other threads, so Until runs engine frames in real time until a
 * condition holds. MainScene sets NetworkConnection's static status and message itself, then picks
 * the device model that decides whether the game acts as screen or controller.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The Wi-Fi remote: RemoteControl's RPCs, NetworkConnection on loopback (the test plays the other device), the pads and the cube.</summary>
public class RemoteTests : TestSupport.Fresh {
	/// <summary>The other device, played by the test in the stand-in's line protocol.</summary>
	sealed class Peer : IDisposable {
		readonly TcpClient tcp;
		readonly StreamWriter writer;
		/// <summary>
		/// Holds every line received so far, from the first one. A background reader thread fills
		/// it while the test thread reads it, hence the concurrent queue.
		/// </summary>
		readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

		public Peer(TcpClient tcp) {
			this.tcp = tcp;
			writer = new StreamWriter(tcp.GetStream()) { NewLine = "\n", AutoFlush = true };
			var reader = new StreamReader(tcp.GetStream());
			// ReadLine throws once Dispose closes the socket, so the exception just ends the
			// thread. As a background thread, it cannot keep the test process alive.
			new Thread(() => {
				try { for (string l; (l = reader.ReadLine()) != null;) lines.Enqueue(l); }
				catch (Exception) {}
			}) { IsBackground = true }.Start();
		}

		public void Send(string line) { writer.WriteLine(line); }
		/// <summary>
		/// Searches the whole history, so a line counts no matter when it arrived.
		/// </summary>
		public bool Got(string line) { return lines.Contains(line); }
		public void Dispose() { tcp.Close(); }
	}

	/// <summary>Runs frames (in real time, for the sockets) until done, for up to 5 s.</summary>
	static bool Until(Func<bool> done) {
		for (int i = 0; i < 500 && !done(); i++) {
			Engine.Frame();
			Thread.Sleep(10);
		}
		// Checked once more, so a condition first met on the last frame still counts.
		return done();
	}

	static RemoteControl MainScene(string model) {
		NetworkConnection.status = "off";
		NetworkConnection.networkMessage = "Network idle.";
		Host.Start("Main");
		// Set before any frame runs, so the device check on the first frames reads this model.
		iPhoneSettings.model = model;
		Host.Run("frames 2");
		return Find<RemoteControl>();
	}

	[Fact]
	public void RemoteInputReadsTiltGrabRotateAndTouchAndKeepsThemOnAShortMessage() {
		RemoteControl remote = MainScene("iPad");
		// The fields are separated by colons: tilt, grab, rotate and a crouch flag, where 1 means
		// crouching.
		remote.RemoteInput("0.25:1:2:1");
		Assert.Equal((0.25f, 1, 2, true), (remote.accelY, remote.grabID, remote.rotateID, remote.crouch));
		remote.RemoteInput("-0.5:10:3:0");
		Assert.Equal((-0.5f, 10, 3, false), (remote.accelY, remote.grabID, remote.rotateID, remote.crouch));
		// A message with only three fields is ignored, and the earlier values stay.
		remote.RemoteInput("1:2:3");
		Assert.Equal((-0.5f, 10, 3, false), (remote.accelY, remote.grabID, remote.rotateID, remote.crouch));
	}

	[Fact]
	public void ServerInfoReadsStatusAndMenuAndKeepsThemOnAShortMessage() {
		RemoteControl remote = MainScene("iPhone");
		remote.ServerInfo("1:pause");
		Assert.Equal((1, "pause"), (remote.serverStatus, remote.serverMenu));
		remote.ServerInfo("2");
		Assert.Equal((1, "pause"), (remote.serverStatus, remote.serverMenu));
	}

	[Fact]
	public void ButtonPressedPausesARunAndOtherwisePressesTheMenusAction() {
		RemoteControl remote = MainScene("iPad");
		GameControl game = Find<GameControl>();
		game.status = 1;
		// While a run is on (status 1), button 0 pauses it. After that the game is paused, so
		// button 1 only sets remoteButtonPressed.
		remote.ButtonPressed(0);
		Assert.Equal((0, "pause", false), (game.status, game.menu, game.remoteButtonPressed));
		remote.ButtonPressed(1);
		Assert.True(game.remoteButtonPressed);
	}

	[Theory]
	[InlineData("iPad", "screen")]
	[InlineData("iPhone", "controller")]
	public void CheckSettingsMakesAnIPadTheScreenAndOtherDevicesTheController(string model, string mode) {
		MainScene(model);
		Assert.Equal(mode, NetworkConnection.networkMode);
	}

	[Fact]
	public void TheGameHostsARemoteOnLoopbackTakesItsInputAndHearsItLeave() {
		RemoteControl remote = MainScene("iPad");
		GameControl game = Find<GameControl>();
		Find<NetworkConnection>().ip_broadcast = "127.255.255.255";	// the broadcast address of this machine's loopback
		Host.Run("click gameControlGUI");
		Assert.Equal(("screen", "Looking for remote control."), (NetworkConnection.status, NetworkConnection.networkMessage));
		// Reads the private announcing socket through reflection. Its announcement returns to its
		// own port, so the test receives it here; the 2000 ms timeout fails the test instead of
		// hanging it.
		var announcer = (UdpClient)typeof(NetworkConnection).GetField("server", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<NetworkConnection>());
		announcer.Client.ReceiveTimeout = 2000;                                  // its announcement to this machine comes back to its own port
		IPEndPoint from = null;
		Assert.Equal(Network.player.ipAddress, Encoding.ASCII.GetString(announcer.Receive(ref from)));
		using (Peer phone = new Peer(new TcpClient("127.0.0.1", 25069))) {
			Assert.True(Until(() => NetworkConnection.networkMessage == "Connected to Controller."));
			Assert.Equal("screen", remote.status);
			// The argument is "0.5:3:1:1" with the colons percent-encoded, the same layout that
			// RemoteInput parses.
			phone.Send("rpc Server RemoteInput s:0.5%3A3%3A1%3A1");
			game.status = 1;
			// Once running, the game reports its status and menu back to the remote.
			Assert.True(Until(() => remote.accelY == 0.5f && phone.Got("rpc Others ServerInfo s:1%3Atitle")));
			Assert.Equal((3, 1, true), (remote.grabID, remote.rotateID, remote.crouch));
			phone.Send("rpc Server ButtonPressed i:0");
			Assert.True(Until(() => game.menu == "pause"));
		}
		// Leaving the using block closes the socket, which the game hears as a disconnect.
		Assert.True(Until(() => NetworkConnection.networkMessage == "Controller disconnected."));
		Assert.Equal("off", remote.status);
		Host.Run("click gameControlGUI");
		Assert.Equal(("off", "Game returned to local control."), (NetworkConnection.status, NetworkConnection.networkMessage));
		Assert.False(Network.isServer);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ARemoteThatJoinsWhileTheGamePlaysIsToldItsStatus() {
		MainScene("iPad");
		Find<NetworkConnection>().ip_broadcast = "127.0.0.1";
		Find<GameControl>().status = 1;
		Host.Run("click gameControlGUI");
		// The status is sent before any remote is connected, so this checks that a remote joining
		// later is still told.
		Host.Run("frames 5");                                                   // its status goes out while no remote hears it
		using (Peer phone = new Peer(new TcpClient("127.0.0.1", 25069)))
			Assert.True(Until(() => phone.Got("rpc Others ServerInfo s:1%3Atitle")));
	}

	[Theory]
	[InlineData(true, "Disconnected from Game.")]
	[InlineData(false, "Lost connection to Game.")]
	public void TheRemoteFindsTheGameOnLoopbackSendsItsPadsAndGoesBackToMainWhenItEnds(bool polite, string message) {
		// The test listens on the game's port itself, playing the game, before the remote starts
		// looking.
		var listener = new TcpListener(IPAddress.Loopback, 25069);
		listener.Start();
		try {
			MainScene("iPhone");
			Host.Run("click gameControlGUI");
			Assert.Equal(("findScreen", "Looking for game to control."), (NetworkConnection.status, NetworkConnection.networkMessage));
			using (var announce = new UdpClient()) {
				byte[] address = Encoding.ASCII.GetBytes("127.0.0.1");
				// Announcements repeat until the remote connects, because the remote may not be
				// listening yet when the first one arrives.
				Assert.True(Until(() => announce.Send(address, address.Length, "127.0.0.1", 25068) > 0 && NetworkConnection.status == "controller"));
				announce.Send(address, address.Length, "127.0.0.1", 25068);	// the remote stops listening at the next announcement
			}
			using (Peer game = new Peer(listener.AcceptTcpClient())) {
				Assert.True(Until(() => Application.loadedLevelName == "Remote"));
				Assert.Equal("Connected to Game.", NetworkConnection.networkMessage);
				game.Send("rpc Others ServerInfo s:1%3Apause");
				Host.Run("tilt 0.25 0 0");
				Host.Run("touch 240 140");	// on the button
				// With no pad touched, grab and rotate go out as 10, the value the cube test gets
				// for a touch outside the quadrants.
				Assert.True(Until(() => game.Got("rpc Server RemoteInput s:0.25%3A10%3A10%3A1") && game.Got("rpc Server ButtonPressed i:0")));
				// The button shows the pause texture because the game reported its menu as pause.
				Assert.Contains("GUITexture RemoteButton: [buttonPause]", Host.Run("show"));
				// Without "bye" the socket just closes, which the remote reports as a lost
				// connection.
				if (polite) game.Send("bye");
			}
			Assert.True(Until(() => Application.loadedLevelName == "Main"));
			Assert.Equal((message, "off"), (NetworkConnection.networkMessage, NetworkConnection.status));
			Assert.Empty(Engine.Errors);
		}
		finally { listener.Stop(); }
	}

	[Theory]
	[InlineData(200, 200, 0)]
	[InlineData(280, 200, 1)]
	[InlineData(200, 120, 2)]
	[InlineData(280, 120, 3)]
	[InlineData(20, 20, 10)]
	public void GetInputNamesTheTouchedQuadrantAndTheCubeTakesItsColourAndSpinsWithTheTilt(float x, float y, int quadrant) {
		Host.Start("cube");
		Host.Run("tilt 0 0.5 0");
		Host.Run("touch " + x + " " + y);
		Host.Run("frames 11");
		// inputData joins the tilt and the touched quadrant with a colon, and 10 means no
		// quadrant.
		Assert.Equal("0.5:" + quadrant, Find<RemoteControl>().inputData);
		Color[] colours = { Color.red, Color.green, Color.yellow, Color.blue };
		Assert.Equal(quadrant < 4 ? colours[quadrant] : Color.white, Find<CubeControl>().renderer.sharedMaterial.color);
		// After 11 frames at tilt 0.5, the cube's yaw is 10 degrees, checked to two decimal
		// places.
		Assert.Equal(10, Find<CubeControl>().transform.eulerAngles.y, 2);
	}

	[Fact]
	public void OnTheGameTheRemoteSteersCrouchesJumpsFlipsAndGrabsInsteadOfThePads() {
		Host.Start();
		// 150 frames get past the splash before the free ride scene loads.
		Host.Run("frames 150");
		Host.Run("load freeroam");
		Host.Run("frames 2");
		RemoteControl remote = Find<RemoteControl>();
		Boarder rider = Find<Boarder>();
		Find<GameControl>().unpause();
		Host.Run("frames 2");
		Assert.True(GameObject.Find("GrabControl").guiTexture.enabled);
		// With status "screen", the rider follows the remote's fields, and the grab and rotate
		// pads hide.
		remote.status = "screen";
		remote.accelY = 0.5f;
		remote.crouch = true;
		Host.Run("frames 20");
		Assert.Equal(("squat", 0.5f), (rider.myAction, rider.myTurnInput));
		Assert.False(GameObject.Find("GrabControl").guiTexture.enabled);
		Assert.False(GameObject.Find("RotateControl").guiTexture.enabled);
		// Releasing the crouch jumps, and rotateID 0 is the rotation that gives a front flip.
		remote.crouch = false;
		remote.rotateID = 0;
		Host.Run("frames 5");
		Assert.Equal("inair", rider.myAction);
		// The extra upward speed gives enough airtime for the flip to finish.
		rider.rigidbody.velocity += Vector3.up * 10;
		Host.Run("frames 40");
		Assert.Contains("Front Flip", rider.jumpMessage);
		// rotateID 10 stops the rotation, and grabID 1 starts a grab.
		remote.rotateID = 10;
		remote.grabID = 1;
		Host.Run("frames 2");
		Assert.Equal("grab", rider.myAction);
		Assert.Empty(Engine.Errors);
	}
}

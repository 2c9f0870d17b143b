// Part of the engine stand-in: plain stand-ins for the devices and services the game talks to, which
// do not exist here: the game pad (eInput), the head tracking camera (HeadTrackingReceiver), the
// Wi-Fi remote plug-in (WifiRemote), the in-app store (InAppStore, always unpaid) and the engine's
// leaderboard service (UnityEngine.Social, which refuses sign-in). StandIns.Reset() resets them with
// Screen, AudioListener, RenderSettings and QualitySettings.

/// <summary>Stands in for the game pad plug-in: no pad ("touch") until the host sets another control type.</summary>
public static class eInput {
	public static string controlType = "touch";
	public static float leftJoyX, leftJoyY;
	public static bool leftPadUp, leftPadDown, leftPadLeft, leftPadRight;
	public static bool rightPadUp, rightPadDown, rightPadLeft, rightPadRight;
	public static bool L1, R1, Select;
	public static void Reset() {
		controlType = "touch";
		leftJoyX = leftJoyY = 0f;
		leftPadUp = leftPadDown = leftPadLeft = leftPadRight = false;
		rightPadUp = rightPadDown = rightPadLeft = rightPadRight = false;
		L1 = R1 = Select = false;
	}
}

/// <summary>Stands in for the head tracking camera: no event (null) until the host sets one.</summary>
public static class HeadTrackingReceiver {
	public class HeadEvent {
		public bool isTracking;
		public float x, y;
	}
	public static HeadEvent lastEvent;
	public static void Reset() { lastEvent = null; }
}

/// <summary>Stands in for the Wi-Fi remote plug-in: network "off", no icon.</summary>
public static class WifiRemote {
	public static string networkStatus = "off";
	public static void ShowIcon(bool show) {}
	public static void Reset() { networkStatus = "off"; }
}

/// <summary>Stands in for the in-app store: ready, and it answers unpaid.</summary>
public static class InAppStore {
	public static string status = "ready";
	public static bool Buy(string id) { return false; }
	public static string GetPrice(string id) { return "$0.99"; }
	public static void Reset() { status = "ready"; }
}

namespace UnityEngine {
	/// <summary>Stands in for the engine's leaderboard service: no one is signed in and sign-in is refused.</summary>
	public static class Social {
		public class LocalUser {
			public bool authenticated { get { return false; } }
			public void Authenticate(System.Action<bool> callback) { if (callback != null) callback(false); }
		}
		public static readonly LocalUser localUser = new LocalUser();
		public static void ReportScore(long score, string board, System.Action<bool> callback) { if (callback != null) callback(false); }
		public static void ShowLeaderboardUI() {}
	}

	/// <summary>Resets the stand-ins' state (called by Engine.Reset).</summary>
	public static class StandIns {
		public static void Reset() {
			Screen.Reset();
			AudioListener.Reset();
			RenderSettings.Reset();
			QualitySettings.Reset();
			global::eInput.Reset();
			global::HeadTrackingReceiver.Reset();
			global::WifiRemote.Reset();
			global::InAppStore.Reset();
		}
	}
}

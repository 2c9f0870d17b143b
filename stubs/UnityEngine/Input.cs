// Part of the engine stand-in: stands in for the engine's input (Input: accelerometer, touches, mouse,
// keys, buttons, axes, device orientation; AndroidInput's secondary touch pad) and the Screen.
// The host sets the state with the Set*/Touch/Untouch/Tap/KeyDown/KeyUp/Press methods between frames;
// Engine calls Input.EndFrame() after each frame (phases advance, Down edges clear) and Input.Reset().
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, D = 100, S = 115, W = 119, X = 120, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftControl = 306, LeftAlt = 308
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static Vector3 accel;
		static DeviceOrientation orientation;
		static bool touching, endNext;
		static Touch touch;
		static Vector3 mouse, mouseAtFrameStart;
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), releaseNext = new HashSet<string>();

		static Input() { Reset(); }

		// ---- read by the scripts ----
		public static Vector3 acceleration { get { return accel; } }
		public static DeviceOrientation deviceOrientation { get { return orientation; } }
		public static Touch[] touches { get { return touching ? new[] { touch } : new Touch[0]; } }
		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>Mouse button 0 is held by the touch, as on a phone; there are no other buttons.</summary>
		public static bool GetMouseButton(int button) { return button == 0 && touching && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touching && touch.phase == TouchPhase.Began; }

		public static bool GetKey(string name) { return held.Contains(KeyName(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyName(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(KeyName(key)); }

		/// <summary>The engine's default virtual buttons: Fire1 = mouse 0 or left ctrl, Fire2 = mouse 1 or left alt, Jump = space.</summary>
		public static bool GetButton(string name) { return Button(name, GetMouseButton, GetKey); }
		public static bool GetButtonDown(string name) { return Button(name, GetMouseButtonDown, GetKeyDown); }
		static bool Button(string name, Func<int, bool> mouseButton, Func<string, bool> key) {
			switch (name) {
				case "Fire1": return mouseButton(0) || key("left ctrl");
				case "Fire2": return mouseButton(1) || key("left alt");
				case "Jump": return key("space");
				default: throw new ArgumentException("Input Button " + name + " is not setup.");
			}
		}

		/// <summary>Horizontal/Vertical from the arrow keys (-1, 0 or 1, unsmoothed); Mouse X/Y = mouse movement this frame × 0.1.</summary>
		public static float GetAxis(string name) {
			switch (name) {
				case "Horizontal": return (GetKey("right") ? 1f : 0f) - (GetKey("left") ? 1f : 0f);
				case "Vertical": return (GetKey("up") ? 1f : 0f) - (GetKey("down") ? 1f : 0f);
				case "Mouse X": return (mouse.x - mouseAtFrameStart.x) * 0.1f;
				case "Mouse Y": return (mouse.y - mouseAtFrameStart.y) * 0.1f;
				default: throw new ArgumentException("Input Axis " + name + " is not setup.");
			}
		}

		// ---- set by the host (screen coordinates from the bottom left, as Input uses) ----
		public static void SetAcceleration(Vector3 value) { accel = value; }

		/// <summary>Begins the single touch (phase Began), or moves it (phase Moved, deltaPosition = the move).</summary>
		public static void Touch(float x, float y) {
			Vector2 p = new Vector2(x, y);
			if (!touching || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				touching = true;
				endNext = false;
				touch = new Touch { position = p, deltaPosition = Vector2.zero, phase = TouchPhase.Began };
			} else if (p != touch.position) {
				touch.deltaPosition = touch.deltaPosition + (p - touch.position);
				touch.position = p;
				if (touch.phase != TouchPhase.Began) touch.phase = TouchPhase.Moved;
			}
			mouse = new Vector3(x, y, 0f);
		}
		/// <summary>Lifts the touch: phase Ended for one frame, then no touch.</summary>
		public static void Untouch() {
			if (!touching) return;
			if (touch.phase == TouchPhase.Began) { endNext = true; return; }
			touch.phase = TouchPhase.Ended;
			touch.deltaPosition = Vector2.zero;
		}
		/// <summary>A touch that begins this frame and ends the next.</summary>
		public static void Tap(float x, float y) { Touch(x, y); Untouch(); }

		/// <summary>Holds a key (by name, "escape", "space", "left", "a", …, or KeyCode name): GetKeyDown for the next frame only.</summary>
		public static void KeyDown(string name) { name = KeyName(name); if (held.Add(name)) down.Add(name); releaseNext.Remove(name); }
		public static void KeyUp(string name) { name = KeyName(name); held.Remove(name); releaseNext.Remove(name); }
		/// <summary>Key down for one frame, released the next.</summary>
		public static void Press(string name) { KeyDown(name); releaseNext.Add(KeyName(name)); }

		// ---- called by the Engine ----
		public static void EndFrame() {
			mouseAtFrameStart = mouse;
			down.Clear();
			foreach (string k in releaseNext) held.Remove(k);
			releaseNext.Clear();
			if (!touching) return;
			touch.deltaPosition = Vector2.zero;
			switch (touch.phase) {
				case TouchPhase.Ended: case TouchPhase.Canceled: touching = false; break;
				case TouchPhase.Began: touch.phase = endNext ? TouchPhase.Ended : TouchPhase.Stationary; endNext = false; break;
				default: touch.phase = TouchPhase.Stationary; break;
			}
		}

		public static void Reset() {
			accel = Vector3.zero;
			orientation = DeviceOrientation.LandscapeLeft;
			touching = endNext = false;
			touch = default(Touch);
			mouse = mouseAtFrameStart = Vector3.zero;
			held.Clear(); down.Clear(); releaseNext.Clear();
		}

		static readonly Dictionary<KeyCode, string> names = new Dictionary<KeyCode, string> {
			{ KeyCode.Backspace, "backspace" }, { KeyCode.Tab, "tab" }, { KeyCode.Return, "return" }, { KeyCode.Escape, "escape" },
			{ KeyCode.Space, "space" }, { KeyCode.UpArrow, "up" }, { KeyCode.DownArrow, "down" }, { KeyCode.RightArrow, "right" },
			{ KeyCode.LeftArrow, "left" }, { KeyCode.LeftControl, "left ctrl" }, { KeyCode.LeftAlt, "left alt" }
		};
		static string KeyName(KeyCode key) {
			string n;
			return names.TryGetValue(key, out n) ? n : key.ToString().ToLowerInvariant();
		}
		/// <summary>The engine's key name; a KeyCode name ("LeftArrow", "Escape") is accepted too.</summary>
		static string KeyName(string name) {
			if (name == null) throw new ArgumentException("Input Key named: null is unknown");
			name = name.Trim().ToLowerInvariant();
			KeyCode k;
			if (name.Length > 1 && !names.ContainsValue(name) && Enum.TryParse(name, true, out k) && Enum.IsDefined(typeof(KeyCode), k)) return KeyName(k);
			return name;
		}
	}

	/// <summary>The secondary touch pad of some Android devices: none here.</summary>
	public static class AndroidInput {
		public static bool secondaryTouchEnabled { get { return false; } }
		public static int touchCountSecondary { get { return 0; } }
		public static Touch GetSecondaryTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
	}

	/// <summary>The screen: 480×320 unless the host sets another size.</summary>
	public static class Screen {
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 320;
		public static bool fullScreen { get; set; } = true;
		public static void Reset() { width = 480; height = 320; fullScreen = true; }
	}
}

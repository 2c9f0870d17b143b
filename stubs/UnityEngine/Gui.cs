// Part of the engine stand-in: stands in for the engine's immediate-mode GUI (GUI, GUIStyle) and the
// screen elements GUIText, GUITexture and TextMesh. GUI calls are recorded in GUI.drawn (rects through
// GUI.matrix, y from the top); GUI.Button answers true when a click queued by the host (ClickLabel or
// ClickAt) falls on it. Engine calls GUI.BeginFrame()/GUI.EndFrame() around the frame's OnGUI calls.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine {
	/// <summary>One GUI call of a frame: kind "Button", "Label" or "Texture".</summary>
	public class GuiItem {
		public string kind, text, texture;
		public Rect screenRect;
		public Color color;
	}

	public static class GUI {
		class Click { public string label; public Vector2 point; public bool atPoint; public List<GuiItem> pressed; }
		static readonly List<Click> pending = new List<Click>();

		/// <summary>What the current frame has drawn so far, and what the last completed frame drew.</summary>
		public static List<GuiItem> drawn = new List<GuiItem>();
		public static List<GuiItem> lastFrame = new List<GuiItem>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;

		public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, text, null)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text, null)); }
		public static bool Button(Rect position, Texture image) { return Clicked(Record("Button", position, null, image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(Record("Button", position, null, image)); }

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
		public static void Label(Rect position, Texture image) { Record("Label", position, null, image); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }

		static GuiItem Record(string kind, Rect r, string text, Texture image) {
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.xMin, r.yMin, 0f)), b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0f));
			var item = new GuiItem {
				kind = kind, text = text, texture = image ? image.name : null,
				screenRect = Rect.MinMaxRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Max(a.x, b.x), Math.Max(a.y, b.y)), color = color
			};
			drawn.Add(item);
			return item;
		}

		static bool Clicked(GuiItem item) {
			if (!enabled) return false;
			foreach (Click c in pending) {
				bool hit = c.atPoint ? item.screenRect.Contains(c.point) && c.pressed.Exists(p => p.text == item.text && p.texture == item.texture)
					: Same(c.label, item.text) || Same(c.label, item.texture);
				if (hit) { pending.Remove(c); return true; }
			}
			return false;
		}

		/// <summary>Labels match ignoring case and differences in white space (a "\n" in a label matches a space).</summary>
		static bool Same(string label, string text) {
			return text != null && string.Equals(Regex.Replace(label.Trim(), @"\s+", " "), Regex.Replace(text.Trim(), @"\s+", " "), StringComparison.OrdinalIgnoreCase);
		}

		// ---- used by the host ----
		/// <summary>Queues a click for the next frame's first button whose text (or texture name) is label.</summary>
		public static void ClickLabel(string label) { pending.Add(new Click { label = label }); }
		/// <summary>Queues a click at a screen point (y from the top, as GUI uses) for the next frame's first button there
		/// that was already there when the point was pressed.</summary>
		public static void ClickAt(float x, float y) {
			Vector2 point = new Vector2(x, y);
			pending.Add(new Click { point = point, atPoint = true, pressed = lastFrame.FindAll(i => i.kind == "Button" && i.screenRect.Contains(point)) });
		}

		// ---- called by the Engine ----
		public static void BeginFrame() {
			drawn = new List<GuiItem>();
			BeginOnGUI();
		}
		/// <summary>Resets matrix, color and enabled, as the engine does before each OnGUI call.</summary>
		public static void BeginOnGUI() {
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
		}
		/// <summary>Keeps the frame's drawing in lastFrame; clicks no button took are dropped once a frame has drawn GUI.</summary>
		public static void EndFrame() {
			lastFrame = drawn;
			drawn = new List<GuiItem>();
			if (lastFrame.Count == 0) return;
			pending.Clear();
		}
		public static void Reset() {
			pending.Clear();
			drawn = new List<GuiItem>();
			lastFrame = new List<GuiItem>();
			BeginOnGUI();
			depth = 0;
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	[Serializable]
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>A style by name from the skin ("label", "button", "box", …).</summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	/// <summary>A screen-space element placed by its transform position (0..1 of the screen) plus pixel offsets.</summary>
	public class GUIElement : Behaviour {
		/// <summary>The element's rectangle on screen, y from the bottom.</summary>
		public virtual Rect GetScreenRect() { return new Rect(Offset().x, Offset().y, 0f, 0f); }
		/// <summary>True when the screen point (y from the bottom, as Input gives) is inside the element.</summary>
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		internal Vector2 Offset() { Vector3 p = transform.position; return new Vector2(p.x * Screen.width, p.y * Screen.height); }
	}

	public class GUIText : GUIElement {
		public string text { get; set; } = "";
		public Vector2 pixelOffset { get; set; }
		public Font font { get; set; }
	}

	public class GUITexture : GUIElement {
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public override Rect GetScreenRect() {
			Vector2 o = Offset();
			return new Rect(pixelInset.x + o.x, pixelInset.y + o.y, pixelInset.width, pixelInset.height);
		}
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
	}
}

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
		public string kind, text, texture, style;
		public Rect rect, screenRect;
		public Color color;
		public override string ToString() {
			return kind + " " + (text != null ? "\"" + text + "\"" : "") + (texture != null ? "[" + texture + "]" : "") + " " + screenRect;
		}
	}

	public static class GUI {
		class Click { public string label; public Vector2 point; public bool atPoint; public List<GuiItem> pressed; }
		static readonly List<Click> pending = new List<Click>();

		/// <summary>What the current frame has drawn so far, and what the last completed frame drew.</summary>
		public static List<GuiItem> drawn = new List<GuiItem>();
		public static List<GuiItem> lastFrame = new List<GuiItem>();
		/// <summary>Clicks of the last frame that found no button (label, or "x,y").</summary>
		public static readonly List<string> missedClicks = new List<string>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;

		public static bool Button(Rect position, string text) { return Button(position, text, GUIStyle.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text, null, style)); }
		public static bool Button(Rect position, Texture image) { return Button(position, image, GUIStyle.button); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(Record("Button", position, null, image, style)); }

		public static void Label(Rect position, string text) { Label(position, text, GUIStyle.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }
		public static void Label(Rect position, Texture image) { Label(position, image, GUIStyle.label); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, null, image, style); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image, null); }

		static GuiItem Record(string kind, Rect r, string text, Texture image, GUIStyle style) {
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.xMin, r.yMin, 0f)), b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0f));
			var item = new GuiItem {
				kind = kind, text = text, texture = image ? image.name : null, style = style == null ? null : style.name,
				rect = r, screenRect = Rect.MinMaxRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Max(a.x, b.x), Math.Max(a.y, b.y)), color = color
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
		public static int pendingClicks { get { return pending.Count; } }

		// ---- called by the Engine ----
		public static void BeginFrame() {
			drawn = new List<GuiItem>();
			BeginOnGUI();
		}
		/// <summary>Resets matrix, colors and enabled, as the engine does before each OnGUI call.</summary>
		public static void BeginOnGUI() {
			matrix = Matrix4x4.identity;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
		}
		/// <summary>Keeps the frame's drawing in lastFrame; clicks no button took are dropped once a frame has drawn GUI.</summary>
		public static void EndFrame() {
			lastFrame = drawn;
			drawn = new List<GuiItem>();
			if (lastFrame.Count == 0) return;
			missedClicks.Clear();
			foreach (Click c in pending) missedClicks.Add(c.atPoint ? c.point.x + "," + c.point.y : c.label);
			pending.Clear();
		}
		public static void Reset() {
			pending.Clear();
			missedClicks.Clear();
			drawn = new List<GuiItem>();
			lastFrame = new List<GuiItem>();
			BeginOnGUI();
			depth = 0;
		}
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[Serializable]
	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() {}
		public GUIStyle(GUIStyle other) {
			name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			hover = new GUIStyleState { textColor = other.hover.textColor, background = other.hover.background };
			active = new GUIStyleState { textColor = other.active.textColor, background = other.active.background };
		}
		/// <summary>A style by name from the skin ("label", "button", "box", …).</summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
		internal static GUIStyle button { get { return new GUIStyle { name = "button" }; } }
		internal static GUIStyle label { get { return new GUIStyle { name = "label" }; } }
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
		public Material material { get; set; }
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
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
	}
}

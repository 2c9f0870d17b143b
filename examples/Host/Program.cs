// The example host: plays the engine's part for the game's scripts. It loads scenes, runs frames,
// takes typed input (one command a line on standard input) and prints what is on screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host {
	public const string Help = "commands: frames N | show | click LABEL | tap X Y | touch X Y | untouch | tilt X Y Z | head X Y | head off | key NAME | keyup NAME"
		+ " | press NAME | screen W H | load SCENE | dump OBJECT | set OBJECT Component.field VALUE | set Type.field VALUE | spawn NAME Component... | quit";
	static bool setUp;

	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : "start");
		Console.WriteLine("Scene " + Application.loadedLevelName + " loaded. " + Help);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			string output = Run(line);
			if (output.Length > 0) Console.WriteLine(output);
			foreach (string url in Application.openedUrls) Console.WriteLine("opened " + url);
			Application.openedUrls.Clear();
		}
		Application.Quit();
		Network.Reset();
	}

	/// <summary>Registers every scene the host can build.</summary>
	public static void Setup() {
		if (setUp) return;
		setUp = true;
		StartScenes.Register();
		CourseScene.Register();
		RemoteScenes.Register();
	}

	public static void Start(string scene = "start") {
		Setup();
		Engine.Reset();
		// A scene without the game's managers starts behind "start", as it would after the menus.
		if (scene != "start" && scene != "Main" && scene != "cube") Engine.LoadScene("start");
		Engine.LoadScene(scene);
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Run(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try {
			switch (words[0]) {
				case "frames": Engine.Frames(int.Parse(words[1])); return "";
				case "show": return Show();
				case "click": GUI.ClickLabel(rest); Engine.Frames(2); return "";
				case "tap":
					Input.Tap(F(words[1]), F(words[2]));
					GUI.ClickAt(F(words[1]), Screen.height - F(words[2]));
					Engine.Frames(2);
					return "";
				case "touch": Input.Touch(F(words[1]), F(words[2])); return "";
				case "untouch": Input.Untouch(); return "";
				case "tilt": Input.SetAcceleration(new Vector3(F(words[1]), F(words[2]), F(words[3]))); return "";
				case "head":
					HeadTrackingReceiver.lastEvent = words[1] == "off" ? null : new HeadTrackingReceiver.HeadEvent { isTracking = true, x = F(words[1]), y = F(words[2]) };
					return "";
				case "key": Input.KeyDown(words[1]); return "";
				case "keyup": Input.KeyUp(words[1]); return "";
				case "press": Input.Press(words[1]); Engine.Frames(2); return "";
				case "screen": Screen.width = int.Parse(words[1]); Screen.height = int.Parse(words[2]); return "";
				case "load": Engine.LoadScene(words[1]); return "";
				case "dump": return Dump(rest);
				case "set": return Set(words);
				case "spawn": {
					GameObject go = new GameObject(words[1]);
					foreach (string type in words.Skip(2)) go.AddComponent(FindType(type));
					return "";
				}
				case "quit": Application.Quit(); return "";
				default: return "unknown command; " + Help;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException
			|| e is InvalidCastException || e is OverflowException) {
			return "cannot do that: " + e.Message;
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The GUI drawn in the last frame, the enabled GUITexts and GUITextures, and TextMesh texts.</summary>
	public static string Show() {
		var sb = new StringBuilder();
		sb.AppendLine("scene " + Application.loadedLevelName + ", screen " + Screen.width + "x" + Screen.height);
		foreach (GuiItem item in GUI.lastFrame.Where(i => i.color.a > 0)) {
			Rect r = item.screenRect;
			string what = !string.IsNullOrEmpty(item.text) ? "\"" + item.text.Replace("\n", "\\n") + "\"" : "[" + item.texture + "]";
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0,-7} {1} at {2:0},{3:0} {4:0}x{5:0}", item.kind, what, r.x, r.y, r.width, r.height));
		}
		foreach (GUIText t in Engine.Components<GUIText>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
			sb.AppendLine("GUIText " + t.name + ": \"" + t.text.Replace("\n", "\\n") + "\"");
		foreach (GUITexture t in Engine.Components<GUITexture>().Where(t => t.enabled))
			sb.AppendLine("GUITexture " + t.name + ": [" + (t.texture ? t.texture.name : "") + "]");
		foreach (TextMesh t in Engine.Components<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
			sb.AppendLine("TextMesh " + t.name + ": \"" + t.text + "\"");
		return sb.ToString().TrimEnd();
	}

	static string Dump(string objectName) {
		GameObject go = GameObject.Find(objectName);
		if (!go) return "no object " + objectName;
		var sb = new StringBuilder();
		sb.AppendLine(go.name + " at " + go.transform.position + " rotation " + go.transform.eulerAngles + " layer " + go.layer);
		foreach (Component c in go.GetComponents(typeof(Component))) {
			sb.AppendLine("  " + c.GetType().Name);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType.Assembly != typeof(UnityEngine.Object).Assembly || c.GetType().Assembly == typeof(UnityEngine.Object).Assembly)) {
				object value = f.GetValue(c);
				if (value is Array a) value = "[" + a.Length + "]";
				sb.AppendLine("    " + f.Name + " = " + value);
			}
			foreach (string drawn in Drawn(c)) sb.AppendLine("    " + drawn);
		}
		return sb.ToString().TrimEnd();
	}

	/// <summary>What the engine would draw or play for a stand-in component, as "name = value" lines.</summary>
	static string[] Drawn(Component c) {
		switch (c) {
			case Renderer r: return new[] { "texture = " + (r.sharedMaterial.mainTexture ? r.sharedMaterial.mainTexture.name : ""), "color = " + r.sharedMaterial.color };
			case MeshFilter m: return new[] { "vertices = " + (m.sharedMesh ? m.sharedMesh.vertexCount : 0) };
			case ParticleEmitter p: return new[] { "emit = " + p.emit };
			case ParticleSystem p: return new[] { "emissionRate = " + p.emissionRate };
			case AudioSource a: return new[] { "clip = " + (a.clip ? a.clip.name : ""), "isPlaying = " + a.isPlaying };
			case Animation a: return new[] { "playing = " + string.Join(" ", a.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name)) };
			default: return new string[0];
		}
	}

	/// <summary>"set Type.field VALUE" sets a static; "set OBJECT Component.field VALUE" a component's member.</summary>
	static string Set(string[] words) {
		bool isStatic = words[1].Contains('.');
		string path = isStatic ? words[1] : words[2];
		string valueText = string.Join(" ", words.Skip(isStatic ? 2 : 3));
		int dot = path.LastIndexOf('.');
		Type type = FindType(path.Substring(0, dot));
		object instance = null;
		if (!isStatic) {
			GameObject go = GameObject.Find(words[1]);
			if (!go) return "no object " + words[1];
			instance = go.GetComponent(type);
			if (instance == null) return "no component " + type.Name;
		}
		string member = path.Substring(dot + 1);
		if (type == typeof(InAppStore) || (type == typeof(GameControl) && member == "expack1")) return "cannot do that: only the store sets " + member;
		var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
		FieldInfo field = type.GetField(member, flags);
		PropertyInfo property = field == null ? type.GetProperty(member, flags) : null;
		Type valueType = field?.FieldType ?? property?.PropertyType;
		if (valueType == null) return "no member " + member;
		object value = Parse(valueText, valueType);
		if (field != null) field.SetValue(instance, value); else property.SetValue(instance, value);
		return "";
	}

	static object Parse(string text, Type type) {
		if (type == typeof(string)) return text;
		if (type == typeof(Vector3)) {
			float[] v = text.Split(',', ' ').Where(s => s.Length > 0).Select(F).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		if (type.IsEnum) return Enum.Parse(type, text, true);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static Type FindType(string name) {
		foreach (Assembly a in new[] { typeof(GameControl).Assembly, typeof(UnityEngine.Object).Assembly })
			foreach (Type t in a.GetTypes()) if (t.Name == name || t.FullName == name) return t;
		throw new ArgumentException("no type " + name);
	}
}

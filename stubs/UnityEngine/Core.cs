// Stand-in for the game engine's object model and script runtime: objects and components, the
// behaviours' messages, Invoke and coroutines, time, scenes and the frame loop (Engine), which the
// example host drives in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		/// <summary>
		/// The menu name is dropped in this stub, where Unity keeps it on the attribute as
		/// componentMenu.
		/// </summary>
		public AddComponentMenu(string menuName) {}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is dropped in this stub, so AddComponent adds nothing for it. Unity adds each
		/// required component along with the script.
		/// </summary>
		public RequireComponent(Type type) {}
	}

	public class Object {
		string objectName = "";
		internal bool destroyed;
		internal float destroyAt = -1;
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) {
			if (!o) return;
			float due = Time.time + t;
			if (o.destroyAt < 0 || due < o.destroyAt) o.destroyAt = due;
			Engine.pendingDestroys.Add(o);
		}
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static Object FindObjectOfType(Type type) { return Engine.Components<Component>().FirstOrDefault(type.IsInstanceOfType); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, prefab, active = true;
		public int layer;
		/// <summary>
		/// This stub takes any string as a tag. Unity refuses a tag that is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types) {
			this.name = name;
			prefab = Engine.makingPrefab;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			if (!prefab) Engine.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Unlike Unity, deactivating calls no OnDisable. Reactivating calls Awake and OnEnable
		/// only on behaviours that were never awoken, so an already awoken behaviour gets no
		/// OnEnable.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			if (value && !Engine.Loading) Engine.AwakeAll();
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			Engine.LoaderDefaults(c);
			components.Add(c);
			c.OnAdded();
			if (c is MonoBehaviour && !prefab && !Engine.Loading && activeInHierarchy) Engine.Awake((MonoBehaviour)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(c => c && type.IsInstanceOfType(c)).ToArray(); }

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] path = name.Trim('/').Split('/');
				GameObject root = Find(path[0]);
				if (!root) return null;
				Transform t = root.transform.Find(string.Join("/", path.Skip(1)));
				return t && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.objects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }

		internal virtual void OnAdded() {}

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		public AudioSource audio { get { return go.audio; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Animation animation { get { return go.animation; } }
		public NetworkView networkView { get { return go.networkView; } }
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field in this stub, so switching it calls neither OnEnable nor
		/// OnDisable. Unity's enabled property calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public bool useGUILayout = true;

		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, due = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string method, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, due = Time.time + time, rate = repeatRate });
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			Engine.Step(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application {
		public static bool quitRequested;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.sceneNames[index]; }
		/// <summary>Pages the game asked to open, for the host to report.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>
		/// This stub opens nothing and only records the address. Unity hands the address to the
		/// system's browser.
		/// </summary>
		public static void OpenURL(string url) { openedUrls.Add(url); }
		/// <summary>
		/// Unlike Unity, nothing shuts down here and the frame loop keeps running. Only
		/// quitRequested and the OnApplicationQuit message show the request.
		/// </summary>
		public static void Quit() {
			if (quitRequested) return;
			quitRequested = true;
			Engine.Broadcast("OnApplicationQuit");
		}
	}

	public static class Debug {
		public static bool echo = true;
		public static void Log(object message) {
			if (echo) Console.Error.WriteLine("" + message);
		}
		/// <summary>
		/// In this stub LogError prints the same line as Log, with no error level, unlike Unity.
		/// </summary>
		public static void LogError(object message) { Log(message); }
	}

	/// <summary>The engine's runtime: live objects, the frame loop, scenes and messages.</summary>
	public static class Engine {
		internal class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static string pendingLevel;
		internal static bool makingPrefab;
		static float fixedLag;

		/// <summary>Script errors caught the way the engine's console does: logged, the frame goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Loading { get; private set; }
		/// <summary>Builds any scene that has no builder of its own.</summary>
		public static Action<string> DefaultScene;

		public static void Reset() {
			foreach (GameObject g in objects.ToList()) g.destroyed = true;
			objects.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			Errors.Clear();
			pendingLevel = null;
			fixedLag = 0;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Application.quitRequested = false;
			Application.openedUrls.Clear();
			Input.Reset();
			GUI.Reset();
			StandIns.Reset();
			Random.Reset();
			Physics.Reset();
			Network.Reset();
		}

		public static void RegisterScene(string name, Action build) {
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		/// <summary>Loads a scene at once: every object not kept is destroyed, then the scene is built.</summary>
		public static void LoadScene(string name) {
			if (!scenes.ContainsKey(name) && DefaultScene == null) throw new ArgumentException("no scene named " + name);
			foreach (GameObject g in objects.ToList())
				if (g && !g.transform.root.gameObject.keep) DestroyNow(g);
			Loading = true;
			try { if (scenes.ContainsKey(name)) scenes[name](); else DefaultScene(name); }
			finally { Loading = false; }
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneNames.IndexOf(name);
			AwakeAll();
			Broadcast("OnLevelWasLoaded", Application.loadedLevel);
		}

		public static GameObject CreatePrefab(string name, params Type[] types) {
			makingPrefab = true;
			try { return new GameObject(name, types); }
			finally { makingPrefab = false; }
		}

		public static IEnumerable<T> Components<T>() where T : Component {
			return objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => c).ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Components<MonoBehaviour>(); }

		internal static void AwakeAll() {
			foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) Awake(b);
		}

		internal static void Awake(MonoBehaviour b) {
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>
		/// Unlike Unity, each frame is a fixed step and time advances by fixedDeltaTime times
		/// timeScale. At timeScale 0.5 the lag is 0.01 after one frame and 0.02 after the next, so
		/// FixedUpdate runs only every second frame. realtimeSinceStartup grows by fixedDeltaTime
		/// whatever the wall clock does.
		/// </summary>
		public static void Frame() {
			Network.Poll();
			AwakeAll();
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started || !b.enabled || !b) continue;
				b.started = true;
				Call(b, "Start");
			}
			fixedLag += Time.fixedDeltaTime * Time.timeScale;
			while (fixedLag >= Time.fixedDeltaTime - 1e-5f) {
				fixedLag -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Run("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.fixedDeltaTime;
			Run("Update");
			RunInvokes();
			RunCoroutines();
			Animation.Step(Time.deltaTime);
			Run("LateUpdate");
			GUI.BeginFrame();
			// In this stub OnGUI runs once per behaviour per frame. Unity calls it once per GUI
			// event, which means at least once for layout and once for repaint.
			Run("OnGUI", GUI.BeginOnGUI);
			GUI.EndFrame();
			Input.EndFrame();
			foreach (Object o in pendingDestroys.Where(o => o.destroyAt <= Time.time + 1e-5f).ToList()) {
				pendingDestroys.Remove(o);
				DestroyNow(o);
			}
			objects.RemoveAll(g => !g);
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Calls a frame method on every started, enabled behaviour; before runs ahead of each call.</summary>
		static void Run(string method, Action before = null) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.enabled || !b.started || !b.gameObject.activeInHierarchy || !b) continue;
				before?.Invoke();
				Call(b, method);
			}
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList()) {
				if (!i.owner) { invokes.Remove(i); continue; }
				if (!i.owner.gameObject.activeInHierarchy) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (Time.time + 1e-5f < co.waitUntil) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Step(Coroutine co) {
			co.waitFor = null;
			co.waitUntil = 0;
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (current is WaitForSeconds wait) co.waitUntil = Time.time + wait.seconds;
				else if (current is Coroutine other) co.waitFor = other;
				return;
			}
			co.done = true;
		}

		internal static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				// In this stub no OnDisable is called before OnDestroy. Unity calls OnDisable
				// first on an enabled behaviour of an active object.
				foreach (Component c in g.components.ToList()) if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
				foreach (Component c in g.components) c.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c) {
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		/// <summary>What the engine's loader leaves in a scene object's fields: no null strings, styles or arrays, blank art.</summary>
		internal static void LoaderDefaults(Component c) {
			// Unity leaves an unassigned texture, sound or font field null. Here such a field gets
			// a named placeholder instead, and a Texture2D array field gets eight of them.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null || f.IsInitOnly) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(AudioClip) || t == typeof(Font)) value = Placeholder(t == typeof(Texture) ? typeof(Texture2D) : t, f.Name);
				else if (t == typeof(Texture2D[])) value = Enumerable.Range(0, 8).Select(i => (Texture2D)Placeholder(typeof(Texture2D), f.Name + i)).ToArray();
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(t);
				if (value != null) f.SetValue(c, value);
			}
		}

		static Object Placeholder(Type t, string name) {
			Object art = (Object)Activator.CreateInstance(t);
			art.name = name;
			return art;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (var pair in map) {
				if (!(pair.Value is Component c) || c is Transform) continue;
				foreach (FieldInfo f in Fields(c.GetType())) {
					if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped)) f.SetValue(c, mapped);
				}
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!Loading) AwakeAll();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(clone, f.GetValue(c));
				clone.go = copy;
				clone.destroyed = false;
				clone.destroyAt = -1;
				if (clone is MonoBehaviour b) { b.awoken = false; b.started = false; }
				copy.components.Add(clone);
				clone.OnAdded();
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type t) {
			for (; t != null && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
		}

		/// <summary>Calls a script method on one behaviour, picking the overload that takes the arguments, else one with none.</summary>
		public static object Call(MonoBehaviour b, string method, params object[] args) {
			MethodInfo m = Find(b.GetType(), method, args);
			if (m == null) return null;
			try {
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
				return result is IEnumerator routine ? b.StartCoroutine(routine) : result;
			}
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static MethodInfo Find(Type type, string method, object[] args) {
			if (!methodCache.TryGetValue((type, method), out MethodInfo[] found)) {
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == method && !m.IsGenericMethod && list.All(known => known.GetBaseDefinition() != m.GetBaseDefinition())));
				methodCache[(type, method)] = found = list.ToArray();
			}
			foreach (MethodInfo m in found) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == args.Length && ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok)) return m;
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		static void Report(Exception e) {
			Errors.Add(e);
			Console.Error.WriteLine("Script error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault());
		}

		/// <summary>Sends a message to the enabled behaviours of one object.</summary>
		public static void Send(GameObject go, string method, params object[] args) {
			if (!go) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (b && b.enabled) Call(b, method, args);
		}

		/// <summary>Sends a message to every active behaviour that has the method.</summary>
		public static void Broadcast(string method, params object[] args) {
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b) Call(b, method, args);
		}
	}
}

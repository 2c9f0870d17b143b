// Part of the engine stand-in: stands in for the engine's media and rendering objects. They keep state
// only: art (Texture, Texture2D, Font, AudioClip, Resources.Load giving blank textures), sound
// (AudioSource, AudioListener), animation (Animation, AnimationState, WrapMode; Engine calls
// Animation.Step(dt) each frame), particles (ParticleEmitter, ParticleSystem), rendering (Renderer,
// Material, Mesh, MeshFilter, Camera, RenderSettings, QualitySettings). Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class Font : Object {}

	/// <summary>A sound; placeholder clips last 1 s.</summary>
	public class AudioClip : Object {
		public float length { get; set; } = 1f;
	}

	public static class Resources {
		/// <summary>A blank texture named after the asset.</summary>
		public static Object Load(string path) { return new Texture2D { name = path }; }
	}

	// ---- sound ----

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		/// <summary>Seconds into the clip; a clip that does not loop stops at its end (length / pitch).</summary>
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() {
			if (!clip) return;
			time = 0f;
			isPlaying = true;
		}
		public void Stop() { isPlaying = false; time = 0f; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {}
		internal void Step(float dt) {
			if (!isPlaying) return;
			time += dt * Math.Abs(pitch);
			if (!clip) { Stop(); return; }
			if (time >= clip.length) { if (loop) time %= clip.length; else Stop(); }
		}
	}

	public static class AudioListener {
		public static float volume { get; set; } = 1f;
		public static void Reset() { volume = 1f; }
	}

	// ---- animation ----

	/// <summary>Default takes the Animation's wrap mode; a placeholder clip left at Default loops.</summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState {
		public string name { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get; set; } = 1f;
		public bool enabled { get; set; }
		public float weight { get; set; }
		internal float fadeTo, fadeRate;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
		internal void Stop() { enabled = false; time = 0f; weight = 0f; fadeRate = 0f; }
	}

	/// <summary>Enumerates its states, as the engine's Animation does.</summary>
	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode { get; set; }

		/// <summary>The state of that name, made on demand with a placeholder clip of 1 s.</summary>
		public AnimationState this[string name] {
			get {
				AnimationState s = states.FirstOrDefault(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public bool IsPlaying(string name) { AnimationState s = states.FirstOrDefault(x => x.name == name); return s != null && s.enabled; }

		/// <summary>Plays the state at full weight and stops the other states of its layer.</summary>
		public bool Play(string name) {
			AnimationState s = this[name];
			foreach (AnimationState o in states) if (o != s && o.layer == s.layer) o.Stop();
			s.enabled = true;
			s.weight = 1f;
			s.fadeRate = 0f;
			return true;
		}
		/// <summary>Fades the state in and the other states of its layer out over fadeLength seconds.</summary>
		public void CrossFade(string name, float fadeLength) {
			if (fadeLength <= 0f) { Play(name); return; }
			AnimationState s = this[name];
			foreach (AnimationState o in states) if (o != s && o.layer == s.layer && o.enabled) { o.fadeTo = 0f; o.fadeRate = 1f / fadeLength; }
			s.enabled = true;
			s.fadeTo = 1f;
			s.fadeRate = 1f / fadeLength;
		}
		public void Stop() { foreach (AnimationState s in states) s.Stop(); }
		public void Rewind(string name) { this[name].time = 0f; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal override void OnAdded() { states = states.Select(s => s.Copy()).ToList(); }

		void Advance(float dt) {
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.fadeRate > 0f) {
					s.weight = Mathf.MoveTowards(s.weight, s.fadeTo, s.fadeRate * dt);
					if (s.weight == s.fadeTo) { s.fadeRate = 0f; if (s.fadeTo == 0f) { s.Stop(); continue; } }
				}
				WrapMode wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (wrap == WrapMode.Once && s.time >= s.length) s.Stop();
			}
		}

		/// <summary>Advances every enabled Animation's playing states, and the AudioSources' clips, by dt seconds.</summary>
		public static void Step(float dt) {
			foreach (Animation a in Engine.Components<Animation>()) if (a.enabled) a.Advance(dt);
			foreach (AudioSource a in Engine.Components<AudioSource>()) if (a.enabled) a.Step(dt);
		}
	}

	// ---- particles ----

	public class ParticleEmitter : Component {
		public bool emit { get; set; } = true;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
	}

	public class ParticleSystem : Component {
		public float emissionRate { get; set; } = 10f;
	}

	// ---- rendering ----

	public class Material : Object {
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Material() {}
		public Material(Material source) {
			name = source.name; mainTexture = source.mainTexture; color = source.color;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : Vector2.one; }
	}

	public class Renderer : Component {
		Material shared, instance;
		public bool enabled = true;
		/// <summary>The material shared with other renderers (a blank one made on demand).</summary>
		public Material sharedMaterial {
			get { return shared ?? (shared = new Material { name = "Default-Material" }); }
			set { shared = value; instance = null; }
		}
		/// <summary>This renderer's own copy of its material, made on first use, as the engine does.</summary>
		public Material material {
			get {
				if (instance == null) shared = instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return instance;
			}
			set { shared = instance = value; }
		}
	}

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uv2s = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Vector2[] uv2 { get { return (Vector2[])uv2s.Clone(); } set { uv2s = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public int vertexCount { get { return verts.Length; } }
		public void Clear() { verts = new Vector3[0]; uvs = new Vector2[0]; uv2s = new Vector2[0]; cols = new Color[0]; tris = new int[0]; }
	}

	public class MeshFilter : Component {
		Mesh instance;
		public Mesh sharedMesh { get; set; }
		/// <summary>This filter's own mesh (a copy of the shared one, or a new one), made on first use.</summary>
		public Mesh mesh {
			get {
				if (instance == null) {
					instance = new Mesh { name = sharedMesh ? sharedMesh.name + " Instance" : "" };
					if (sharedMesh) { instance.vertices = sharedMesh.vertices; instance.uv = sharedMesh.uv; instance.uv2 = sharedMesh.uv2; instance.colors = sharedMesh.colors; instance.triangles = sharedMesh.triangles; }
					sharedMesh = instance;
				}
				return instance;
			}
			set { sharedMesh = instance = value; }
		}
	}

	public class Camera : Behaviour {
		float[] cull = new float[32];
		public float fieldOfView { get; set; } = 60f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		/// <summary>Per-layer cull distances (32; 0 = the far plane); read and written as copies.</summary>
		public float[] layerCullDistances {
			get { return (float[])cull.Clone(); }
			set { if (value == null || value.Length != 32) throw new ArgumentException("Array needs to contain exactly 32 floats for layerCullDistances."); cull = (float[])value.Clone(); }
		}
		internal override void OnAdded() { cull = (float[])cull.Clone(); }
		/// <summary>The first enabled camera tagged "MainCamera", else the first camera.</summary>
		public static Camera main {
			get {
				List<Camera> all = Engine.Components<Camera>().ToList();
				return all.FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
			}
		}
	}

	public static class RenderSettings {
		public static bool fog { get; set; }
		public static void Reset() { fog = false; }
	}

	public static class QualitySettings {
		static int level = 3;
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void Reset() { level = 3; }
	}
}

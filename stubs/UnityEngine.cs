// Stand-in for the Unity engine: objects, messages, coroutines, triggers and scenes run frame by frame; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;
using M = System.Numerics.Matrix4x4;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new();
		internal static List<(MonoBehaviour b, IEnumerator e, float at)> routines = new();
		internal static List<(Object o, float at)> doomed = new();
		static HashSet<(Collider, Collider)> touching = new();
		public static bool quit;

		public static T Prefab<T>(T o) where T : Object {
			foreach (var g in GameObject.Of(o).Tree) objects.Remove(g);
			return o;
		}

		internal static void Wake(IEnumerable<GameObject> gs) {
			foreach (var b in gs.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				b.Send("Awake");
		}

		internal static void Run(MonoBehaviour b, IEnumerator e) {
			if (e.MoveNext()) routines.Add((b, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0.01f)));
		}

		internal static void Kill(Object o) {
			if (o is GameObject g) {
				foreach (var x in g.Tree.ToList()) { objects.Remove(x); x.destroyed = true; x.components.ForEach(c => c.destroyed = true); }
				g.transform.parent?.children.Remove(g.transform);
			} else if (o is Component c) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		public static void Frame() {
			Time.frameCount++;
			SceneManagement.SceneManager.Load();
			var bs = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var b in bs)
				if (b.enabled && !b.started) { b.started = true; if (b.Send("Start") is IEnumerator e) Run(b, e); }
			foreach (var b in bs)
				if (b.enabled && b.started) b.Send("Update");
			foreach (var r in routines.ToList())
				if (r.b.destroyed || !r.b.gameObject.activeInHierarchy) routines.Remove(r);
				else if (Time.time >= r.at) { routines.Remove(r); Run(r.b, r.e); }
			DG.Tweening.DOTween.Update();
			var cs = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in cs)
				foreach (var b in cs)
					if (a.enabled && b.enabled && a.gameObject != b.gameObject && N.Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
						foreach (var m in a.GetComponents<MonoBehaviour>()) m.Send("OnTriggerEnter", b);
			touching = now;
			foreach (var d in doomed.ToList())
				if (d.at <= Time.time) { doomed.Remove(d); Kill(d.o); }
			Input.keysDown.Clear();
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static T Instantiate<T>(T original, Transform parent = null) where T : Object {
			var map = new Dictionary<Object, Object>();
			var copy = Copy(GameObject.Of(original), parent, map);
			foreach (var c in map.Values.OfType<Component>())
				foreach (var f in c.GetType().GetFields())
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
			Engine.Wake(copy.Tree);
			return (T)map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(g.name) { tag = g.tag };
			Transform t = c.transform, o = g.transform;
			t.localPosition = o.localPosition; t.localRotation = o.localRotation; t.localScale = o.localScale;
			t.Attach(parent);
			map[g] = c; map[o] = t;
			foreach (var k in g.components.Skip(1)) c.components.Add((Component)(map[k] = (Object)k.MemberwiseClone()));
			foreach (var child in o.children) Copy(child.gameObject, t, map);
			return c;
		}

		public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));
		public static void DontDestroyOnLoad(Object obj) { foreach (var g in GameObject.Of(obj).Tree) g.kept = true; }
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public class GameObject : Object {
		internal List<Component> components = new();
		internal bool kept;
		public string tag;
		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
		internal IEnumerable<GameObject> Tree => transform.children.SelectMany(c => c.gameObject.Tree).Prepend(this);
		internal static GameObject Of(Object o) => o as GameObject ?? ((Component)o).gameObject;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// AddComponent sends no Awake here; only scene loads and Instantiate wake behaviours,
		/// whereas Unity calls Awake at once.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public void SetActive(bool value) => activeSelf = value;
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		IEnumerable<Component> All => gameObject.Tree.SelectMany(g => g.components);
		public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => All.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => All.OfType<T>().ToArray();
		public bool CompareTag(string tag) => gameObject.tag == tag;
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal List<Transform> children = new();

		public M localToWorldMatrix => M.CreateScale(localScale) * M.CreateFromQuaternion(localRotation.q) * M.CreateTranslation(localPosition) * (parent?.localToWorldMatrix ?? M.Identity);

		public Vector3 position {
			get => localToWorldMatrix.Translation;
			set { M.Invert(parent?.localToWorldMatrix ?? M.Identity, out var m); localPosition = N.Vector3.Transform(value, m); }
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : N.Quaternion.Inverse(parent.rotation.q) * value.q;
		}

		internal void Attach(Transform p) {
			parent = p;
			p?.children.Add(this);
		}

		/// <summary>
		/// This keeps only the world position; Unity's SetParent also keeps world rotation and
		/// scale.
		/// </summary>
		public void SetParent(Transform p) {
			var world = position;
			parent?.children.Remove(this);
			Attach(p);
			position = world;
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field: changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		/// <summary>
		/// GetMethod finds only public methods, so a private Awake or Update is never called here,
		/// though Unity calls private ones.
		/// </summary>
		internal object Send(string message, params object[] args) => GetType().GetMethod(message)?.Invoke(this, args);
		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
	}

	public class ScriptableObject : Object { }
	public class CreateAssetMenu : Attribute { }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float k) => new(a.x * k, a.y * k);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public static Vector3 one => new(1, 1, 1);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 right => new(1, 0, 0);
		public Vector3 normalized => N.Vector3.Normalize(this);
		public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
		public static Vector3 operator *(Vector3 a, float k) => N.Vector3.Multiply(a, k);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1));
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		internal N.Quaternion q;
		public static implicit operator Quaternion(N.Quaternion q) => new() { q = q };
		public static Quaternion identity => N.Quaternion.Identity;
		const float Degree = MathF.PI / 180;
		public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree);
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1));
		public static Quaternion operator *(Quaternion a, Quaternion b) => a.q * b.q;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new(0, 0, 0);
		public static Color white => new(1, 1, 1);
		public static Color yellow => new(1, 0.92f, 0.016f);
		public static Color magenta => new(1, 0, 1);
		public static Color cyan => new(0, 1, 1);
	}

	public static class Time {
		internal static float levelLoaded;
		public static int frameCount;
		public static float time => frameCount / 30f;
		/// <summary>
		/// Time advances a fixed 1/30 s per frame rather than by real elapsed time.
		/// </summary>
		public static float deltaTime => 1 / 30f;
		public static float timeSinceLevelLoad => time - levelLoaded;
	}

	public enum KeyCode { Escape, F2, F5, Mouse0 }

	public static class Input {
		public static HashSet<KeyCode> keysDown = new();
		public static Dictionary<string, float> axes = new();
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => keysDown.Contains(KeyCode.Mouse0 + button);
		/// <summary>
		/// This returns the stored value unsmoothed, and 0 for an unknown axis. Unity smooths
		/// keyboard axes and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
	}

	public static class Random {
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

		/// <summary>
		/// This normalises a random point in a cube, so directions are not spread evenly over the
		/// sphere as in Unity.
		/// </summary>
		public static Vector3 onUnitSphere => new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized;
	}

	/// <summary>
	/// Prefs live in memory only for this process, unlike Unity, which stores them on disk.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new();
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Application {
		/// <summary>
		/// Fixed to false, as in a built player.
		/// </summary>
		public static bool isEditor => false;
		public static void Quit() => Engine.quit = true;
	}

	public static class Gizmos {
		public static Color color;
		public static M matrix;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class Collider : Behaviour {
		public float radius = 0.5f;
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new();
		public Vector2 mainTextureOffset;

		public Material(Material source = null) => colors = new(source?.colors ?? colors);

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string property) => colors.GetValueOrDefault(property);
		public void SetColor(string property, Color value) => colors[property] = value;
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		Material own;
		public Material material { get => own ??= sharedMaterial = new Material(sharedMaterial); set => own = sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour {
		public float fieldOfView;
		/// <summary>
		/// Returns the first camera found, ignoring the MainCamera tag that Unity requires.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	public class AudioClip : Object {
		public float length;
	}

	public enum AudioRolloffMode { Linear }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume, maxDistance, spatialBlend;
		public AudioRolloffMode rolloffMode;
		public bool playOnAwake, loop;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true for good here; in Unity it turns false when a non-looping clip
		/// ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text;
	}

	public class Image : Graphic { }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static List<(string name, Action build)> scenes = new();
		static (string name, int buildIndex) active;
		static int? pending;
		public static int sceneCountInBuildSettings => scenes.Count;
		public static (string name, int buildIndex) GetActiveScene() => active;
		public static void LoadScene(int buildIndex) => pending = buildIndex;
		public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

		internal static void Load() {
			if (pending is not int i) return;
			pending = null;
			foreach (var g in Engine.objects.ToList())
				if (!g.kept) Engine.Kill(g);
			active = (scenes[i].name, i);
			scenes[i].build();
			Engine.Wake(Engine.objects.Where(g => !g.kept));
			Time.levelLoaded = Time.time;
			Console.WriteLine("scene: " + active.name);
		}
	}

	public static class SceneUtility {
		public static string GetScenePathByBuildIndex(int buildIndex) => $"Assets/Scenes/{SceneManager.scenes[buildIndex].name}.unity";
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		/// <summary>
		/// Prints the event to the console instead of sending it to Unity Analytics.
		/// </summary>
		public static void CustomEvent(string eventName, IDictionary<string, object> data) =>
			Console.WriteLine($"analytics: {eventName} {string.Join(", ", data.Select(p => p.Key + "=" + p.Value))}");
	}
}

namespace UnityEngine.Serialization {
	class FormerlySerializedAsAttribute : Attribute { }
}

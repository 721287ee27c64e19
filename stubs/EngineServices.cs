/*
 * Plain stand-in for the Unity engine's services: transforms, time, input, application, resources,
 * PlayerPrefs kept in a file, screen and camera, 2D colliders with raycast and trigger messages,
 * layers, audio that logs, rendering data (nothing is drawn), legacy animation data, UI text, Debug.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public Transform root {
			get { return parentT == null ? this : parentT.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator() {
			return new List<Transform>(children).GetEnumerator();
		}

		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentT != null) {
				parentT.children.Remove(this);
			}
			parentT = p;
			if (p != null) {
				p.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) {
			return b == 0f ? a : a / b;
		}

		public Vector3 lossyScale {
			get {
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				return new Vector3(ps.x * localScale.x, ps.y * localScale.y, ps.z * localScale.z);
			}
		}

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles {
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			return parentT == null ? local : parentT.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 InverseTransformVector(Vector3 w) {
			Vector3 inParent = parentT == null ? w : parentT.InverseTransformVector(w);
			Vector3 v = Quaternion.Inverse(localRotation) * inParent;
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public void Translate(Vector3 translation) {
			position += rotation * translation;
		}

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) {
					if (c.name == part) {
						found = c;
						break;
					}
				}
				if (found == null) {
					return null;
				}
				t = found;
			}
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	public static class Time {
		/// <summary>
		/// Fixed at one sixtieth of a second in this stub, unlike Unity, where deltaTime is
		/// measured for each frame.
		/// </summary>
		public const float deltaTime = 1f / 60f;
		public static int frameCount;
		public static float time;

		/// <summary>
		/// Returns the same value as Time.time in this stub, unlike Unity, where this is real
		/// elapsed time and does not follow the game clock or its time scale.
		/// </summary>
		public static float realtimeSinceStartup {
			get { return time; }
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		static Touch[] touches = new Touch[0];
		static HashSet<string> keys = new HashSet<string>(), lastKeys = new HashSet<string>();
		static bool[] mouse = new bool[3], lastMouse = new bool[3];
		static Vector3 mouseAt;

		internal static void Reset() {
			touches = new Touch[0];
			keys = new HashSet<string>();
			lastKeys = new HashSet<string>();
			mouse = new bool[3];
			lastMouse = new bool[3];
			mouseAt = Vector3.zero;
		}

		internal static void NextFrame(InputState s) {
			lastKeys = keys;
			keys = new HashSet<string>(s.keys);
			lastMouse = mouse;
			mouse = (bool[])s.mouse.Clone();
			mouseAt = s.mousePosition;
			touches = s.touches.ToArray();
		}

		static string Name(KeyCode key) {
			return key.ToString().ToLowerInvariant();
		}

		public static bool GetKey(string name) {
			return keys.Contains(name);
		}

		public static bool GetKeyDown(string name) {
			return keys.Contains(name) && !lastKeys.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key) {
			return GetKeyDown(Name(key));
		}

		public static bool anyKeyDown {
			get {
				foreach (string k in keys) {
					if (!lastKeys.Contains(k)) {
						return true;
					}
				}
				for (int i = 0; i < 3; i++) {
					if (GetMouseButtonDown(i)) {
						return true;
					}
				}
				return false;
			}
		}

		public static bool GetMouseButton(int button) {
			return mouse[button];
		}

		public static bool GetMouseButtonDown(int button) {
			return mouse[button] && !lastMouse[button];
		}

		public static Vector3 mousePosition {
			get { return mouseAt; }
		}

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed, settable sizes in this stub (720 by 1280 unless changed), unlike Unity, where
		/// width and height are read-only and come from the actual display or window.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Application {
		public static int targetFrameRate;
		public static string persistentDataPath = "save";

		public static void LoadLevel(string name) {
			LoadLevelAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			if (!Engine.scenes.ContainsKey(name)) {
				throw new ArgumentException("unknown scene '" + name + "'");
			}
			Engine.pendingScene = name;
			Engine.pendingOp = new AsyncOperation();
			return Engine.pendingOp;
		}

		/// <summary>
		/// Only logs the address in this stub, unlike Unity, which hands the URL to the platform to
		/// open.
		/// </summary>
		public static void OpenURL(string url) {
			Engine.Log("url " + url);
		}

		public static void Quit() {
			Engine.quit = true;
			Engine.Log("quit");
		}

		// A blank placeholder PNG (1 x 1, white): no picture is drawn here.
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		/// <summary>
		/// Writes fixed bytes under persistentDataPath in this stub, unlike Unity, which saves an
		/// image of the rendered frame.
		/// </summary>
		public static void CaptureScreenshot(string fileName) {
			Directory.CreateDirectory(persistentDataPath);
			string path = Path.Combine(persistentDataPath, fileName);
			File.WriteAllBytes(path, blankPng);
			Engine.Log("screenshot " + path);
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			Object o;
			return Engine.resources.TryGetValue(path, out o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path) as T;
		}

		/// <summary>
		/// Reports done at once in this stub and frees nothing, unlike Unity, where the unload runs
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() {
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(loadedFrom)) {
						foreach (string line in File.ReadAllLines(loadedFrom)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) {
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Reset() {
			values = null;
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static string GetString(string key) {
			string v;
			return Values.TryGetValue(key, out v) ? v : "";
		}

		/// <summary>
		/// Rewrites the whole prefs file on every call in this stub, unlike Unity, which keeps
		/// changes in memory until PlayerPrefs.Save or a normal quit writes them to disk.
		/// </summary>
		public static void SetString(string key, string value) {
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) {
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			}
			File.WriteAllLines(FilePath, lines);
			Engine.Log("save " + key);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.Log("debug " + message);
		}

		public static void LogError(object message) {
			Engine.Log("debug error " + message);
		}
	}

	public struct LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static string LayerToName(int layer) {
			string name;
			if (Engine.layers.TryGetValue(layer, out name)) {
				return name;
			}
			return layer >= 0 && layer < builtIn.Length ? builtIn[layer] : "";
		}

		public static int NameToLayer(string name) {
			for (int i = 0; i < 32; i++) {
				if (name != "" && LayerToName(i) == name) {
					return i;
				}
			}
			return -1;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 640f;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) {
							return c;
						}
					}
				}
				return null;
			}
		}

		float Scale {
			get { return 2f * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (Screen.width * Scale) + 0.5f, (p.y - c.y) / (Screen.height * Scale) + 0.5f, p.z - c.z);
		}

		/// <summary>
		/// Returns a default ray whatever point is given in this stub, unlike Unity, which builds
		/// the ray through that screen point from the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray();
		}
	}

	public struct Ray {
	}

	public class Collider : Component {
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// The game has no 3D colliders, so a 3D ray finds nothing.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			return false;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public class Collider2D : Behaviour {
		// No collider here is set off from its object's centre.
		public Vector2 center {
			get { return Vector2.zero; }
		}

		internal bool Live {
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}

		internal Vector2 WorldCenter {
			get {
				Vector3 p = transform.position;
				return new Vector2(p.x, p.y);
			}
		}

		// Half extents of the box, or the radius in x for a circle.
		internal virtual Vector2 Half {
			get { return Vector2.zero; }
		}

		internal virtual bool Circle {
			get { return false; }
		}

		// The world centre and half extents (the radius in x for a circle), measured once a frame.
		internal Vector2 at, half;
		static int made;
		// Orders a pair the same way every frame.
		internal int serial = ++made;

		internal void Measure() {
			at = WorldCenter;
			half = Half;
		}

		public bool OverlapPoint(Vector2 p) {
			Measure();
			if (Circle) {
				return (p - at).magnitude <= half.x;
			}
			return Math.Abs(p.x - at.x) <= half.x && Math.Abs(p.y - at.y) <= half.y;
		}

		internal bool Overlaps(Collider2D o) {
			if (Circle && o.Circle) {
				return (at - o.at).magnitude <= half.x + o.half.x;
			}
			if (!Circle && !o.Circle) {
				return Math.Abs(at.x - o.at.x) <= half.x + o.half.x && Math.Abs(at.y - o.at.y) <= half.y + o.half.y;
			}
			Collider2D box = Circle ? o : this;
			Collider2D circle = Circle ? this : o;
			Vector2 cc = circle.at;
			Vector2 near = new Vector2(Math.Clamp(cc.x, box.at.x - box.half.x, box.at.x + box.half.x), Math.Clamp(cc.y, box.at.y - box.half.y, box.at.y + box.half.y));
			return (cc - near).magnitude <= circle.half.x;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 Half {
			get {
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
			}
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override bool Circle {
			get { return true; }
		}

		internal override Vector2 Half {
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Vector2(r, r);
			}
		}
	}

	public static class Physics2D {
		internal static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		static List<Collider2D> Live() {
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						Collider2D col = c as Collider2D;
						if (col != null && col.enabled) {
							list.Add(col);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Ignores direction in this stub: it only picks, among live colliders that contain the
		/// origin, the one with the smallest z. Unity instead casts along the direction and returns
		/// the first collider the ray meets.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			RaycastHit2D hit = new RaycastHit2D();
			float z = float.MaxValue;
			foreach (Collider2D c in Live()) {
				if (c.OverlapPoint(origin) && c.transform.position.z < z) {
					z = c.transform.position.z;
					hit.collider = c;
				}
			}
			return hit;
		}

		/// <summary>
		/// Sends trigger messages for every overlapping pair of colliders on different objects in
		/// this stub, unlike Unity, which needs at least one collider marked as a trigger and a
		/// Rigidbody2D in the pair.
		/// </summary>
		internal static void Triggers() {
			List<Collider2D> live = Live();
			foreach (Collider2D c in live) {
				c.Measure();
			}
			// Sorted by left edge, so each collider is paired only with those that start before its right edge.
			live.Sort((a, b) => (a.at.x - a.half.x).CompareTo(b.at.x - b.half.x));
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count && live[j].at.x - live[j].half.x <= live[i].at.x + live[i].half.x; j++) {
					if (live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j])) {
						bool first = live[i].serial < live[j].serial;
						now.Add(new KeyValuePair<Collider2D, Collider2D>(first ? live[i] : live[j], first ? live[j] : live[i]));
					}
				}
			}
			foreach (KeyValuePair<Collider2D, Collider2D> p in now) {
				string msg = contacts.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(p.Key, p.Value, msg);
				Send(p.Value, p.Key, msg);
			}
			foreach (KeyValuePair<Collider2D, Collider2D> p in contacts) {
				if (!now.Contains(p)) {
					Send(p.Key, p.Value, "OnTriggerExit2D");
					Send(p.Value, p.Key, "OnTriggerExit2D");
				}
			}
			contacts = now;
		}

		static void Send(Collider2D to, Collider2D other, string msg) {
			if (!to.Live) {
				return;
			}
			foreach (Component c in to.gameObject.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.isActiveAndEnabled && to.Live) {
					mb.Message(msg, other);
				}
			}
		}
	}

	public class AudioClip : Object {
		public float length = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float until = -1f;

		public bool isPlaying {
			get { return until >= 0f && (loop || Time.time < until); }
		}

		public void Play() {
			if (clip == null) {
				return;
			}
			until = Time.time + clip.length;
			Engine.Log("sound " + clip.name + (loop ? " loop" : ""));
		}

		public void Stop() {
			until = -1f;
		}

		/// <summary>
		/// Only logs the clip name in this stub and plays nothing, and isPlaying is not affected,
		/// unlike Unity, which plays the clip over whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip one) {
			Engine.Log("sound " + one.name);
		}
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public static Texture2D whiteTexture {
			get { return new Texture2D(4, 4); }
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Always returns a new shader carrying the given name in this stub, unlike Unity, which
		/// returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) {
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) {
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source) {
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		public Bounds bounds;

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

		internal Mesh Copy() {
			Mesh m = (Mesh)MemberwiseClone();
			m.name = name;
			return m;
		}

		/// <summary>
		/// Sets every normal to Vector3.back in this stub without looking at triangles, unlike
		/// Unity, which computes each normal from the triangles that share the vertex.
		/// </summary>
		public void RecalculateNormals() {
			norms = new Vector3[verts.Length];
			for (int i = 0; i < norms.Length; i++) {
				norms[i] = Vector3.back;
			}
		}

		public void RecalculateBounds() {
			if (verts.Length == 0) {
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) {
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) / 2f, max - min);
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		Mesh own;

		public Mesh mesh {
			get {
				if (own == null || own != sharedMesh) {
					own = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					sharedMesh = own;
				}
				return own;
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		Material own;

		public Material material {
			get {
				if (own == null || own != sharedMaterial) {
					own = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					sharedMaterial = own;
				}
				return own;
			}
			set { own = value; sharedMaterial = value; }
		}

		public virtual Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				TextMesh text = GetComponent<TextMesh>();
				Vector3 p = transform.position;
				if (text != null) {
					// One unit of characterSize a column and a line, from the text's upper left corner.
					string[] lines = text.text.Split('\n');
					int columns = 0;
					foreach (string l in lines) {
						columns = Math.Max(columns, l.Length);
					}
					Vector3 s0 = transform.lossyScale;
					Vector3 size = new Vector3(columns * text.characterSize * Math.Abs(s0.x), lines.Length * text.characterSize * Math.Abs(s0.y), 0f);
					return new Bounds(p + new Vector3(size.x / 2f, -size.y / 2f, 0f), size);
				}
				if (f == null || f.sharedMesh == null) {
					return new Bounds(p, Vector3.zero);
				}
				Bounds b = f.sharedMesh.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * Math.Abs(s.x), b.size.y * Math.Abs(s.y), b.size.z * Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class TextMesh : Component {
		public string text = "";
		public float characterSize = 1f;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4 }

	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public float time;
		public float length;
	}

	// Legacy animation, as data: nothing here plays it.
	public class Animation : Behaviour {
		public AnimationClip clip;
		public bool isPlaying;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) {
					s = new AnimationState();
					s.length = clip == null ? 0f : clip.length;
					states[name] = s;
				}
				return s;
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic {
	}

	public class Text : MaskableGraphic {
		public string text = "";
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { }
}

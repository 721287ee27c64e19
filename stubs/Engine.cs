/*
 * Plain stand-in for the Unity engine core: objects with fake null, game objects and components,
 * the messages and their order, coroutines and Invoke, the frame, scenes and assets. Engine is the
 * host-facing side: it registers scenes, resources and layers, sets the input and runs frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static Dictionary<int, string> layers = new Dictionary<int, string>();
		internal static int building;
		internal static string pendingScene;
		internal static AsyncOperation pendingOp;
		internal static List<Action> resets = new List<Action>();

		public static InputState input = new InputState();
		public static List<string> log = new List<string>();
		public static event Action<int, string> OnLog;
		public static bool quit;

		public static void Log(string message) {
			log.Add(message);
			if (OnLog != null) {
				OnLog(Time.frameCount, message);
			}
		}

		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			scenes.Clear(); resources.Clear(); layers.Clear(); log.Clear();
			building = 0; pendingScene = null; pendingOp = null; quit = false; OnLog = null;
			input = new InputState();
			Input.Reset();
			PlayerPrefs.Reset();
			Time.frameCount = 0; Time.time = 0f;
			Screen.width = 720; Screen.height = 1280;
			Physics2D.contacts.Clear();
			Random.seed = 0;
			foreach (Action a in resets) {
				a();
			}
		}

		// The active root objects of the live scene, in creation order.
		public static List<GameObject> Roots() {
			return objects.FindAll(go => go.transform.parent == null && go.activeInHierarchy);
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static void RegisterResource(string path, Object asset) {
			resources[path] = asset;
		}

		public static void RegisterLayer(int layer, string name) {
			layers[layer] = name;
		}

		/// <summary>Builds a prefab with no message sent; it and its children are assets.</summary>
		public static GameObject BuildAsset(Func<GameObject> build) {
			building++;
			GameObject go;
			try {
				go = build();
			} finally {
				building--;
			}
			MarkAsset(go);
			return go;
		}

		static void MarkAsset(GameObject go) {
			go.isAsset = true;
			objects.Remove(go);
			foreach (Component c in go.components) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					behaviours.Remove(mb);
				}
			}
			foreach (Transform t in go.transform.children) {
				MarkAsset(t.gameObject);
			}
		}

		public static void LoadScene(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				throw new ArgumentException("unknown scene '" + name + "'");
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep && !go.destroyed) {
					DestroyNow(go);
				}
			}
			Log("scene " + name);
			HashSet<GameObject> before = new HashSet<GameObject>(objects);
			building++;
			try {
				build();
			} finally {
				building--;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !before.Contains(go)) {
					go.Activate();
				}
			}
		}

		public static void Frame() {
			Input.NextFrame(input);
			Time.frameCount++;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started && mb.awake && mb.isActiveAndEnabled) {
					mb.started = true;
					object r = mb.Message("Start");
					if (r is IEnumerator) {
						mb.StartCoroutine((IEnumerator)r);
					}
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && mb.isActiveAndEnabled) {
					mb.Message("Update");
				}
			}
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.time <= Time.time + 0.0001f) {
					invokes.Remove(inv);
					if (!inv.target.destroyed) {
						inv.target.Message(inv.method);
					}
				}
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.atEndOfFrame && co.Due() && Engine.coroutines.Contains(co)) {
					co.Step();
				}
			}
			Physics2D.Triggers();
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.atEndOfFrame && Engine.coroutines.Contains(co)) {
					co.Step();
				}
			}
			if (pendingScene != null) {
				string name = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				pendingOp = null;
				op.isDone = true;
				foreach (Coroutine co in coroutines.ToArray()) {
					if (co.wait == op) {
						co.Step();
					}
				}
				LoadScene(name);
			}
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value <= Time.time + 0.0001f) {
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			// The scripts destroy only game objects.
			GameObject go = (GameObject)obj;
			if (go.activeInHierarchy) {
				go.Deactivate();
			}
			go.Kill();
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
				go.transform.parentT = null;
			}
		}

		internal static void Report(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Log("error " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) {
				return m;
			}
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					if (mi.Name == name && mi.GetParameters().Length <= 1) {
						m = mi;
						break;
					}
				}
			}
			methods[key] = m;
			return m;
		}
	}

	public class InputState {
		public List<Touch> touches = new List<Touch>();
		public bool[] mouse = new bool[3];
		public Vector3 mousePosition;
		public HashSet<string> keys = new HashSet<string>();
	}

	internal class Invocation {
		public MonoBehaviour target;
		public string method;
		public float time;
	}

	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) {
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return (o == null && destroyed) || ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static Object Instantiate(Object original) {
			return Clone.Make(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone.Make(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Clone.Make(original, null, null);
		}

		public static void Destroy(Object obj, float t = 0f) {
			if (IsNull(obj)) {
				return;
			}
			Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) {
				// This marks the root of the object's hierarchy as kept, so a child object
				// survives scene loads too. Unity honours only root objects and ignores others
				// with a warning.
				go.transform.root.gameObject.keep = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is T) {
							return (T)(Object)c;
						}
					}
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;
		internal bool keep;
		public int layer;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types) {
				if (t != typeof(RectTransform)) {
					AddComponent(t);
				}
			}
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !isAsset && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (value == active) {
				return;
			}
			bool was = activeInHierarchy;
			if (!value && was) {
				Deactivate();
			}
			active = value;
			if (value && activeInHierarchy && Engine.building == 0) {
				Activate();
			}
		}

		// Awake and OnEnable for this now-active hierarchy.
		internal void Activate() {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) {
					mb.Wake();
				}
			}
			foreach (Transform t in transform.children.ToArray()) {
				t.gameObject.Activate();
			}
		}

		// OnDisable for this hierarchy, which is about to become inactive.
		internal void Deactivate() {
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabledNow) {
					mb.enabledNow = false;
					mb.StopAllCoroutines();
					mb.Message("OnDisable");
				}
			}
			foreach (Transform t in transform.children.ToArray()) {
				if (t.gameObject.active) {
					t.gameObject.Deactivate();
				}
			}
		}

		internal void Kill() {
			foreach (Transform t in transform.children.ToArray()) {
				t.gameObject.Kill();
			}
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					if (mb.awake) {
						mb.Message("OnDestroy");
					}
					mb.StopAllCoroutines();
					Engine.behaviours.Remove(mb);
				}
				c.destroyed = true;
			}
			Engine.objects.Remove(this);
			destroyed = true;
		}

		public Component AddComponent(Type type) {
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type need in ((RequireComponent)a).types) {
					if (need != null && !need.IsAbstract && GetComponent(need) == null) {
						AddComponent(need);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && Engine.building == 0 && activeInHierarchy) {
				mb.Wake();
			}
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isAsset) {
				Engine.behaviours.Add(mb);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !active) {
				return;
			}
			foreach (Component c in components) {
				if (c is T) {
					list.Add((T)(object)c);
				}
			}
			foreach (Transform t in transform.children) {
				t.gameObject.Collect(list, includeInactive);
			}
		}

		/// <summary>
		/// The name is compared whole, so "Parent/Child" finds only an object literally named that.
		/// Unity reads a slash as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A method that no component has is skipped silently, whereas Unity's default SendMessage
		/// logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					mb.Message(methodName, value);
				}
			}
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		/// <summary>
		/// Only the getter is overridden, so setting a component's name stores it on the component
		/// while reading still gives the game object's name. In Unity, setting it renames the game
		/// object.
		/// </summary>
		public override string name {
			get { return gameObject.name; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component {
		[SerializeField] internal bool enabledField = true;

		/// <summary>
		/// Setting enabled only flips the flag and sends no OnEnable or OnDisable, while Unity
		/// sends those messages when the value changes.
		/// </summary>
		public bool enabled {
			get { return enabledField; }
			set { enabledField = value; }
		}

		public bool isActiveAndEnabled {
			get { return enabledField && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake;
		internal bool started;
		internal bool enabledNow;

		internal void Wake() {
			if (!awake) {
				awake = true;
				Message("Awake");
			}
			if (enabledField && !enabledNow && isActiveAndEnabled) {
				enabledNow = true;
				Message("OnEnable");
			}
		}

		internal object Message(string method, object arg = null) {
			MethodInfo m = Engine.FindMethod(GetType(), method);
			if (m == null) {
				return null;
			}
			try {
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (Exception e) {
				Engine.Report(e);
				return null;
			}
		}

		/// <summary>
		/// The routine is started and stepped even on an inactive object. Unity refuses with an
		/// error when the game object is inactive.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(IEnumerator routine) {
			Engine.coroutines.RemoveAll(co => co.root == routine);
		}

		public void StopAllCoroutines() {
			Engine.coroutines.RemoveAll(co => co.owner == this);
		}

		public void Invoke(string methodName, float time) {
			Invocation inv = new Invocation();
			inv.target = this;
			inv.method = methodName;
			inv.time = Time.time + time;
			Engine.invokes.Add(inv);
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone;
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal object wait;
		float until;
		internal bool atEndOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			root = routine;
		}

		// The scripts wait only on a scene load, on seconds or for the end of the frame.
		internal bool Due() {
			if (wait is AsyncOperation) {
				return ((AsyncOperation)wait).isDone;
			}
			return Time.time + 0.0001f >= until;
		}

		internal void Step() {
			bool more;
			try {
				more = root.MoveNext();
			} catch (Exception e) {
				Engine.Report(e);
				more = false;
			}
			if (!more) {
				wait = null;
				Engine.coroutines.Remove(this);
				return;
			}
			// Any other yielded value, a yielded Coroutine included, resumes on the next frame
			// like null. Unity waits for a yielded coroutine to finish.
			wait = root.Current;
			if (wait is WaitForSeconds) {
				until = Time.time + ((WaitForSeconds)wait).seconds;
			}
			atEndOfFrame = wait is WaitForEndOfFrame;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal Type[] types;

		public RequireComponent(Type type) {
			types = new Type[] { type };
		}
	}

	// Instantiate: clones a hierarchy the way Unity's serializer does.
	internal static class Clone {
		internal static Object Make(Object original, Vector3? position, Quaternion? rotation) {
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (comp != null) {
				go = comp.gameObject;
			}
			if (go == null) {
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = Copy(go, map);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map)) {
				if (kv.Key is Component && !(kv.Key is Transform)) {
					CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
				}
			}
			clone.name = go.name + "(Clone)";
			if (position.HasValue) {
				clone.transform.localPosition = position.Value;
				clone.transform.localRotation = rotation.Value;
			}
			if (Engine.building == 0) {
				clone.Activate();
			}
			return comp != null ? (Object)map[comp] : clone;
		}

		static GameObject Copy(GameObject go, Dictionary<object, object> map) {
			GameObject c = new GameObject(go.name, go.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			map[go] = c;
			map[go.transform] = c.transform;
			c.active = go.active;
			c.layer = go.layer;
			c.tag = go.tag;
			c.transform.localPosition = go.transform.localPosition;
			c.transform.localRotation = go.transform.localRotation;
			c.transform.localScale = go.transform.localScale;
			if (go.transform is RectTransform) {
				((RectTransform)c.transform).anchoredPosition = ((RectTransform)go.transform).anchoredPosition;
			}
			foreach (Component k in go.components) {
				if (!(k is Transform)) {
					Component n = (Component)Activator.CreateInstance(k.GetType(), true);
					c.Attach(n);
					map[k] = n;
				}
			}
			foreach (Transform t in go.transform.children) {
				GameObject child = Copy(t.gameObject, map);
				child.transform.parentT = c.transform;
				c.transform.children.Add(child.transform);
			}
			return c;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map) {
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) {
						continue;
					}
					if (t == typeof(Component) || !Serializable(f.FieldType)) {
						continue;
					}
					f.SetValue(to, Value(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
				return true;
			}
			if (t.IsArray) {
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return Serializable(t.GetGenericArguments()[0]);
			}
			if (t.IsValueType) {
				return t.Namespace == "UnityEngine" || t.IsSerializable;
			}
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
		}

		static object Value(object v, Dictionary<object, object> map) {
			// A null field stays null in the clone. Unity's serializer instead fills a null field
			// of a plain serializable class with a new instance.
			if (v == null) {
				return null;
			}
			Type t = v.GetType();
			if (v is Object) {
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			if (t.IsValueType || v is string) {
				return v;
			}
			if (t.IsArray) {
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					n.SetValue(Value(a.GetValue(i), map), i);
				}
				return n;
			}
			if (v is IList) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					n.Add(Value(e, map));
				}
				return n;
			}
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, t, map);
			return copy;
		}
	}
}

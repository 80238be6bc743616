// Stand-in for the Unity 4.6 engine core (namespace UnityEngine): objects and scenes, the frame
// (Start, FixedUpdate, Update, coroutines, Invoke, delayed Destroy), messages found by name, and
// nested transforms. Not Unity: a plain loop that lets the game's scripts run here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Alive (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static implicit operator bool (Object o) => Alive (o);
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || (!Alive (a) && !Alive (b));
		public static bool operator != (Object a, Object b) => !(a == b);

		public static void Destroy (Object o, float t = 0) => Engine.dooms.Add ((o, Engine.now + t));
		/// <summary>
		/// Accepts only GameObjects: a component throws an invalid-cast exception here, whereas
		/// Unity clones the component's whole object and returns the copy's component.
		/// </summary>
		public static Object Instantiate (Object o) => ((GameObject)o).Clone (null);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name, params System.Type[] types)
		{
			this.name = name;
			transform = (Transform)Attach (types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ());
			Engine.scene.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was && !value) Engine.routines.RemoveAll (r => !r.owner.gameObject.activeInHierarchy);
			if (!was && activeInHierarchy) Engine.Awaken (Tree ());
		}

		internal IEnumerable<GameObject> Tree () => new[] { this }.Concat (transform.children.SelectMany (c => c.gameObject.Tree ()));

		Component Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			if (!(c is Transform)) Engine.Awaken (new[] { this });
			return c;
		}

		public T AddComponent<T> () where T : Component, new() => (T)Attach (new T ());
		public Component AddComponent (string type) => Attach ((Component)System.Activator.CreateInstance (typeof (GameObject).Assembly.GetType (type)));
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();
		public T[] GetComponentsInChildren<T> () => Tree ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();

		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public Collider collider => GetComponent<Collider> ();
		public Renderer renderer => GetComponent<Renderer> ();
		public Camera camera => GetComponent<Camera> ();

		/// <summary>
		/// Matches the name exactly; Unity's Find also takes a path of names separated by slashes.
		/// </summary>
		public static GameObject Find (string name) => Engine.scene.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.scene.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);

		public void SendMessage (string method, object arg = null)
		{
			bool found = false;
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				found |= Engine.Call (b, method, arg);
			if (!found) Debug.LogError ("SendMessage " + method + " has no receiver!");
		}

		internal GameObject Clone (Transform parent)
		{
			bool loading = Engine.loading;
			Engine.loading = true;
			var g = new GameObject (parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			foreach (var c in components.Where (c => !(c is Transform))) g.Attach (c.Copy ());
			foreach (var child in transform.children) child.gameObject.Clone (g.transform);
			Engine.loading = loading;
			if (parent == null) Engine.Awaken (g.Tree ());
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
		public T[] GetComponentsInChildren<T> () => gameObject.GetComponentsInChildren<T> ();
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => gameObject.camera;

		internal Component Copy ()
		{
			// A shallow copy: reference fields and collections stay shared with the source,
			// whereas Unity points references to objects inside the cloned hierarchy at their
			// clones.
			var c = (Component)MemberwiseClone ();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal virtual void Tick () { }
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) => Debug.Log (message);

		public Coroutine StartCoroutine (string method)
		{
			if (!Engine.Call (this, method)) Debug.LogError ("Coroutine '" + method + "' couldn't be started!");
			return null;
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
				return null;
			}
			var r = new Engine.Routine { owner = this, body = routine };
			if (Engine.Step (r) && gameObject.activeInHierarchy) Engine.routines.Add (r);
			return new Coroutine ();
		}

		public void Invoke (string method, float time) => InvokeRepeating (method, time, 0);
		public void InvokeRepeating (string method, float time, float repeat) => Engine.timers.Add (new Engine.Timer { owner = this, method = method, at = Engine.now + time, repeat = repeat });
		public void CancelInvoke (string method) => Engine.timers.RemoveAll (t => t.owner == this && t.method == method);
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform> ();
		Transform up_;

		public Transform parent {
			get => up_;
			// Keeps world position and rotation but leaves localScale untouched; Unity's parent
			// setter also adjusts scale to keep the world scale.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				up_?.children.Remove (this);
				up_ = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			// Parent scale plays no part here, whereas Unity scales a child's local position by
			// its parents' scale.
			get => up_ == null ? localPosition : up_.position + up_.rotation * localPosition;
			set => localPosition = up_ == null ? value : Quaternion.Inverse (up_.rotation) * (value - up_.position);
		}

		public Quaternion rotation {
			get => up_ == null ? localRotation : up_.rotation * localRotation;
			set => localRotation = up_ == null ? value : Quaternion.Inverse (up_.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();

		public void Translate (float x, float y, float z) => position += rotation * new Vector3 (x, y, z);
		public void LookAt (Transform target) => LookAt (target.position);
		public void LookAt (Vector3 target)
		{
			Vector3 d = target - position;
			if (d.magnitude > 0)
				rotation = Quaternion.Euler (-System.MathF.Asin (d.y / d.magnitude) * Mathf.Rad2Deg, System.MathF.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}
		public void RotateAround (Vector3 axis, float radians) => rotation = Quaternion.AngleAxis (radians * Mathf.Rad2Deg, axis) * rotation;
	}

	public class RectTransform : Transform { }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Every frame lasts exactly 0.02 s and FixedUpdate runs once a frame; in Unity frame
		/// length varies, fixedDeltaTime can be set, and fixed steps run zero or more times a
		/// frame.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float unscaledDeltaTime => 0.02f;
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel (int index) => Engine.pending = index;
		/// <summary>
		/// Only logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) => Debug.Log ("OpenURL " + url);
	}

	/// <summary>The loop that plays the engine's part; the host gives it the scene builder.</summary>
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; public int frame; }
		internal class Timer { public MonoBehaviour owner; public string method; public double at; public float repeat; }

		public static System.Action<int> Build;
		public static List<GameObject> scene = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<Timer> timers = new List<Timer> ();
		internal static List<(Object o, double at)> dooms = new List<(Object, double)> ();
		internal static double now;
		internal static int frame, pending = -1;
		internal static bool loading;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo> ();
		const double Eps = 1e-4;

		/// <summary>Runs frames for that much game time, 0.02 s a frame.</summary>
		public static void Run (float seconds)
		{
			for (int i = 0; i < System.Math.Round (seconds / 0.02f); i++) Frame ();
		}

		public static void Frame ()
		{
			frame++;
			now += Time.deltaTime;
			Starts ();
			if (Time.timeScale > 0) {
				ForEach (b => { if (b is MonoBehaviour) Call (b, "FixedUpdate"); });
				Physics.Step ();
			}
			ForEach (b => { if (b is MonoBehaviour) Call (b, "Update"); else b.Tick (); });
			foreach (var r in routines.ToList ()) {
				if (!routines.Contains (r) || !r.owner.destroyed && (frame == r.frame || now < r.at - Eps)) continue;
				if (r.owner.destroyed || !Step (r) || !r.owner.gameObject.activeInHierarchy) routines.Remove (r);
			}
			foreach (var t in timers.ToList ()) {
				if (t.owner.destroyed) timers.Remove (t);
				if (!timers.Contains (t) || !t.owner.gameObject.activeInHierarchy || now < t.at - Eps) continue;
				if (t.repeat > 0) t.at += t.repeat; else timers.Remove (t);
				if (!Call (t.owner, t.method)) Debug.LogError ("Trying to Invoke method: " + t.method + " couldn't be called.");
			}
			foreach (var d in dooms.Where (d => now >= d.at - Eps).ToList ()) {
				dooms.Remove (d);
				Kill (d.o);
			}
			if (pending >= 0) Load (pending);
		}

		/// <summary>Destroys the scene's objects and builds scene index in their place.</summary>
		public static void Load (int index)
		{
			pending = -1;
			foreach (var g in scene.ToList ()) Kill (g);
			routines.Clear ();
			timers.Clear ();
			dooms.Clear ();
			loading = true;
			Application.loadedLevel = index;
			Build (index);
			loading = false;
			Awaken (scene.ToList ());
			Starts ();
		}

		static void Kill (Object o)
		{
			if (o is GameObject g) {
				foreach (var x in g.Tree ().ToList ()) {
					x.destroyed = true;
					x.components.ForEach (c => c.destroyed = true);
					scene.Remove (x);
				}
				g.transform.parent?.children.Remove (g.transform);
			} else if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			}
		}

		internal static void Awaken (IEnumerable<GameObject> objects)
		{
			if (loading) return;
			foreach (var g in objects.ToList ())
				foreach (var b in g.components.OfType<MonoBehaviour> ().ToList ())
					if (g.activeInHierarchy && !b.awoken) {
						b.awoken = true;
						Call (b, "Awake");
					}
		}

		static void Starts () => ForEach (b => {
			if (b is MonoBehaviour && !b.started) {
				b.started = true;
				Call (b, "Start");
			}
		});

		static void ForEach (System.Action<Behaviour> act)
		{
			foreach (var g in scene.ToList ())
				foreach (var b in g.components.OfType<Behaviour> ().ToList ())
					if (b.enabled && !b.destroyed && g.activeInHierarchy) act (b);
		}

		internal static bool Step (Routine r)
		{
			try {
				if (!r.body.MoveNext ()) return false;
			} catch (System.Exception e) {
				Report (e);
				return false;
			}
			r.at = now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
			r.frame = frame;
			return true;
		}

		/// <summary>Calls a method named by string, non-public too; one that returns IEnumerator
		/// runs as a coroutine. False when the script has no such method.</summary>
		public static bool Call (Component c, string name, params object[] args)
		{
			var key = (c.GetType (), name);
			if (!methods.TryGetValue (key, out var m)) {
				for (var t = c.GetType (); m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name);
				methods[key] = m;
			}
			if (m == null) return false;
			try {
				object result = m.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
				if (result is IEnumerator e) ((MonoBehaviour)c).StartCoroutine (e);
			} catch (System.Exception e) {
				Report (e);
			}
			return true;
		}

		static void Report (System.Exception e) => System.Console.WriteLine ((e is TargetInvocationException ? e.InnerException : e).ToString ());
	}
}

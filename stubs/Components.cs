// Stand-in for Unity 4.6's math, built-in components (namespaces UnityEngine and UnityEngine.UI),
// plain box physics, PlayerPrefs, Resources and Debug. Only what the game's scripts and the host
// call; components keep the values set on them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static Vector3 operator * (float f, Vector3 a) => a * f;
		public float magnitude => System.MathF.Sqrt (Dot (this, this));
		static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01 (t);
		public static float Angle (Vector3 a, Vector3 b)
		{
			float m = a.magnitude * b.magnitude;
			return m == 0 ? 0 : System.MathF.Acos (System.Math.Clamp (Dot (a, b) / m, -1, 1)) * Mathf.Rad2Deg;
		}
		internal static Vector3 Rotate (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			return u * (2 * Dot (u, v)) + v * (q.w * q.w - Dot (u, u)) + Cross (u, v) * (2 * q.w);
		}
		/// <summary>
		/// Prints two decimals in invariant culture; Unity's Vector3.ToString prints one decimal.
		/// </summary>
		public override string ToString () => string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v) => Vector3.Rotate (q, v);
		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);
		public static Quaternion AngleAxis (float degrees, Vector3 axis)
		{
			float h = degrees * Mathf.Deg2Rad / 2, s = System.MathF.Sin (h) / axis.magnitude;
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, System.MathF.Cos (h));
		}
		/// <summary>Unity's order: z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z) => AngleAxis (y, Vector3.up) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, Vector3.forward);
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);
		public Vector3 eulerAngles => new Vector3 (
			Wrap (System.MathF.Asin (System.Math.Clamp (2 * (w * x - y * z), -1, 1))),
			Wrap (System.MathF.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			Wrap (System.MathF.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
		static float Wrap (float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
	}

	public static class Mathf
	{
		public const float Deg2Rad = System.MathF.PI / 180, Rad2Deg = 180 / System.MathF.PI;
		public static float Floor (float f) => System.MathF.Floor (f);
		public static int RoundToInt (float f) => (int)System.MathF.Round (f);
		public static float Clamp01 (float f) => System.Math.Clamp (f, 0, 1);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static int Range (int min, int max) => rng.Next (min, max);
	}

	public static class Debug
	{
		public static void Log (object message) => System.Console.WriteLine (message);
		public static void LogError (object message) => System.Console.WriteLine ("Error: " + message);
		/// <summary>
		/// Does nothing, where Unity draws the line in the editor's scene view.
		/// </summary>
		public static void DrawLine (Vector3 from, Vector3 to) { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// The ints live only in this dictionary for the life of the process, unlike Unity's
		/// PlayerPrefs, which are saved between runs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void DeleteAll () => ints.Clear ();
	}

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		/// <summary>
		/// Finds only objects handed to Add, matched by exact name; Unity loads assets from
		/// Resources folders by path.
		/// </summary>
		public static Object Load (string path) => prefabs.GetValueOrDefault (path);
		/// <summary>For the host: keeps an object out of the scene as a prefab under its name.</summary>
		public static void Add (GameObject prefab)
		{
			Engine.scene.Remove (prefab);
			prefabs[prefab.name] = prefab;
		}
	}

	public class Texture : Object { }
	public class Material : Object { }
	public static class RenderSettings { public static Material skybox; }
	public static class QualitySettings { public static int pixelLightCount; }

	public class Light : Behaviour { public float intensity = 1; }
	public class Camera : Behaviour { public float depth; }
	public class Renderer : Behaviour { }
	public class ParticleEmitter : Behaviour { public bool emit = true; }

	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		public void SetFloat (string name, float value) => floats[name] = value;
		public float GetFloat (string name) => floats.GetValueOrDefault (name);
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets the flag, which stays on until Stop; in Unity isPlaying turns false by itself
		/// when a non-looping clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class AnimationState
	{
		public float speed = 1, time, length;
		internal bool playing;
	}

	/// <summary>Plays a named clip over its length at its state's speed; backward from time when
	/// the speed is negative. A clip that ends stops and rewinds.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public AnimationState this[string name] => states[name];
		public bool isPlaying => states.Values.Any (s => s.playing);
		/// <summary>For the host: gives the animation a clip of that length.</summary>
		public void AddClip (string name, float length) => states[name] = new AnimationState { length = length };
		/// <summary>
		/// Starts the first clip in the dictionary; Unity's Play () plays the component's default
		/// clip.
		/// </summary>
		public void Play () => Play (states.Keys.First ());
		public void Play (string name)
		{
			foreach (var s in states.Values) s.playing = false;
			states[name].playing = true;
		}
		internal override void Tick ()
		{
			foreach (var s in states.Values.Where (s => s.playing)) {
				s.time += Time.deltaTime * s.speed;
				if (s.time > s.length || s.time < 0) {
					s.playing = false;
					s.time = 0;
				}
			}
		}
	}

	public enum RigidbodyConstraints { None, FreezeRotation }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Behaviour { public bool isTrigger; }

	/// <summary>An axis-aligned box around the object's position plus center.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal Vector3 Min => transform.position + center - size * 0.5f;
		internal Vector3 Max => transform.position + center + size * 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
	}

	/// <summary>Plain physics: velocity moves a body each fixed step; overlapping boxes send the
	/// trigger or collision messages; no gravity, forces or pushing apart.</summary>
	public static class Physics
	{
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)> ();

		static List<BoxCollider> Boxes () => Engine.scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<BoxCollider> ()).Where (b => b.enabled).ToList ();
		static float Axis (Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		internal static void Step ()
		{
			foreach (var body in Engine.scene.Where (g => g.activeInHierarchy).Select (g => g.rigidbody).Where (r => r).ToList ())
				body.transform.position += body.velocity * Time.deltaTime;
			var boxes = Boxes ();
			var touching = new HashSet<(BoxCollider, BoxCollider)> ();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if ((a.rigidbody || b.rigidbody) && Enumerable.Range (0, 3).All (k => Axis (a.Min, k) < Axis (b.Max, k) && Axis (b.Min, k) < Axis (a.Max, k)))
						touching.Add ((a, b));
				}
			foreach (var p in touching) Send (p, contacts.Contains (p) ? "Stay" : "Enter");
			foreach (var p in contacts.Where (p => !touching.Contains (p) && !p.Item1.destroyed && !p.Item2.destroyed)) Send (p, "Exit");
			contacts = touching;
		}

		static void Send ((BoxCollider a, BoxCollider b) p, string phase)
		{
			Send (p.a, p.b, phase);
			Send (p.b, p.a, phase);
		}

		static void Send (BoxCollider self, BoxCollider other, string phase)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			Vector3 v (Collider c) => c.rigidbody ? c.rigidbody.velocity : Vector3.zero;
			object arg = trigger ? other : (object)new Collision { gameObject = other.gameObject, relativeVelocity = v (self) - v (other) };
			foreach (var s in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				if (s.enabled && self.gameObject.activeInHierarchy) Engine.Call (s, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
		}

		/// <summary>The nearest box the ray enters; boxes that hold the origin are skipped.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = default;
			Vector3 d = direction * (1 / direction.magnitude);
			float best = float.MaxValue;
			foreach (var b in Boxes ()) {
				float near = 0, far = float.MaxValue;
				for (int k = 0; k < 3 && near <= far; k++) {
					float o = Axis (origin, k), dk = Axis (d, k), lo = Axis (b.Min, k), hi = Axis (b.Max, k);
					if (dk == 0) {
						if (o < lo || o > hi) near = float.MaxValue;
						continue;
					}
					float t1 = (lo - o) / dk, t2 = (hi - o) / dk;
					near = System.Math.Max (near, System.Math.Min (t1, t2));
					far = System.Math.Min (far, System.Math.Max (t1, t2));
				}
				if (near > 0 && near <= far && near < best) best = near;
			}
			if (best == float.MaxValue) return false;
			hit = new RaycastHit { distance = best, point = origin + d * best };
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class RawImage : Behaviour { public Texture texture; }
	public class Button : Behaviour { public bool interactable = true; }

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1;
		float value_;
		public float value { get => value_; set => value_ = System.Math.Clamp (value, minValue, maxValue); }
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = System.Math.Clamp (value, 0, 1); }
	}
}

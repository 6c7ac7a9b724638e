// A plain stand-in for the Unity 4 engine, not Unity: no physics or rendering; the host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable 660, 661

namespace UnityEngine {
	public enum KeyCode { A, D }
	public struct Quaternion { public static Quaternion identity; }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0);
		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Rect {
		public float x, y, width, height;
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool gone;
		public static implicit operator bool(Object o) { return o != null && !o.gone; }
		/// <summary>
		/// Unlike Unity, where a clone keeps the original's active state, the copy here is always
		/// made active, and only GameObjects can be copied.
		/// </summary>
		public static Object Instantiate(Object o) { GameObject c = ((GameObject)o).Copy(null); c.name += "(Clone)"; c.SetActive(true); return c; }
		public static Object Instantiate(Object o, Vector3 pos, Quaternion identity) {
			Transform c = ((GameObject)Instantiate(o)).transform;
			c.position = pos;
			c.eulerAngles = Vector3.zero;
			return c.gameObject;
		}
		/// <summary>
		/// Takes only GameObjects, so a component passed here fails the cast, whereas Unity removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object o, float t = 0) { if (o != null) Engine.destroys[(GameObject)o] = Time.time + t; }
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag;
		bool active = true;
		public GameObject(string name) { this.name = name; AddComponent<Transform>(); all.Add(this); }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public bool activeInHierarchy { get { return active && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Unity would call OnEnable or OnDisable here, but this stub calls neither.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public T AddComponent<T>() where T : Component, new() { T c = new T(); c.gameObject = this; components.Add(c); return c; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
		public void SendMessage(string method, object value) { foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, value); }

		internal GameObject Copy(Transform parent) {
			GameObject c = (GameObject)MemberwiseClone();
			all.Add(c);
			c.components = components.Select(k => k.CopyTo(c)).ToList();
			c.transform.parent = parent;
			foreach (Transform t in transform.children) t.gameObject.Copy(c.transform);
			return c;
		}

		internal void Kill() { if (gone) return; gone = true; all.Remove(this); SendMessage("OnDestroy", null); foreach (Transform t in transform.children) t.gameObject.Kill(); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		internal Component CopyTo(GameObject owner) { Component c = (Component)MemberwiseClone(); c.gameObject = owner; c.started = false; return c; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Transform : Component {
		Transform above;
		Vector3 local, euler;
		Vector3 origin { get { return above == null ? Vector3.zero : above.position; } }
		internal List<Transform> children { get { return GameObject.all.Select(g => g.transform).Where(t => t.above == this).ToList(); } }
		/// <summary>
		/// World position is the parent's position plus the local offset, which ignores parent
		/// rotation and scale, unlike Unity.
		/// </summary>
		public Vector3 position { get { return origin + local; } set { local = value - origin; } }
		public Vector3 eulerAngles {
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		public Transform parent { get { return above; } set { Vector3 p = position; above = value; position = p; } }
		public Vector3 up { get { return Turn(Vector3.up, euler); } }
		public Vector3 forward { get { return Turn(new Vector3(0, 0, 1), euler); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public Transform Find(string name) { return children.FirstOrDefault(t => t.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public void Rotate(float x, float y, float z) { eulerAngles = euler + new Vector3(x, y, z); }
		public void Rotate(Vector3 axis, float angle) { eulerAngles = euler + axis * angle; }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			position = point + Turn(position - point, axis * angle);
			Rotate(axis, angle);
		}
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI);
		}

		static float Wrap(float a) { return (a % 360 + 360) % 360; }
		// Turns v by the Euler angles e in Unity's order: z, then x, then y.
		static Vector3 Turn(Vector3 v, Vector3 e) { Spin(ref v.x, ref v.y, e.z); Spin(ref v.y, ref v.z, e.x); Spin(ref v.z, ref v.x, e.y); return v; }
		static void Spin(ref float a, ref float b, float degrees) {
			float r = degrees * MathF.PI / 180, turned = a * MathF.Cos(r) - b * MathF.Sin(r);
			b = a * MathF.Sin(r) + b * MathF.Cos(r);
			a = turned;
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.Step(new Engine.Routine { owner = this, body = routine }); }
		public void InvokeRepeating(string method, float delay, float period) { StartCoroutine(Repeat(method, delay, period)); }
		IEnumerator Repeat(string method, float delay, float period) {
			yield return new WaitForSeconds(delay);
			while (true) {
				Call(method);
				yield return new WaitForSeconds(period);
			}
		}
		internal object Call(string method, params object[] args) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}

	public class Rigidbody : Component {
		public Vector3 angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// Adds the torque straight to angularVelocity with no mass or time step, unlike Unity's
		/// physics.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity = angularVelocity + torque; }
	}
	public class Collider : Component { }
	/// <summary>
	/// True by default here, whereas Unity colliders start with isTrigger false.
	/// </summary>
	public class BoxCollider : Collider { public bool isTrigger = true; }
	public class Collision {
		public GameObject gameObject;
		public Transform transform;
		public Collision(GameObject other) { gameObject = other; transform = other.transform; }
		public Rigidbody rigidbody { get { return transform.rigidbody; } }
	}
	public class AudioClip : Object { }
	public class AudioSource : Behaviour { public AudioClip clip; public bool loop, mute, isPlaying; public void Play() { isPlaying = true; } }
	public class Animation : Behaviour { public string playing; public void CrossFade(string clip) { playing = clip; } }
	public class Animator : Behaviour {
		public float speed = 1;
		public List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public Vector3 destination;
		public bool moving;
		public bool SetDestination(Vector3 target) { destination = target; return moving = true; }
		public void Stop(bool stopUpdates = false) { moving = false; }
		public void Resume() { moving = true; }
	}

	public class Camera : Behaviour {
		public float aspect;
		/// <summary>
		/// Throws when no object is tagged MainCamera, where Unity returns null.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }
	}
	public class GUITexture : Behaviour { public Rect pixelInset; }
	public class GUIText : Behaviour { public string text = ""; public int fontSize; }
	public class GUILayer : Behaviour {
		public GUITexture HitTest(Vector3 point) { return Engine.Live<GUITexture>().FirstOrDefault(t => t.pixelInset.Contains(point)); }
	}

	public static class Input {
		public static List<KeyCode> held = new List<KeyCode>();
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// Ignores which button is asked for.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouseHeld; }
	}
	public static class Time {
		public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f, maximumDeltaTime = 1 / 3f;
	}
	public static class Random {
		static System.Random r = new System.Random();
		public static int seed { set { r = new System.Random(value); } }
		public static int Range(int min, int max) { return r.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)r.NextDouble() * (max - min); }
	}
	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }
	public static class Screen { public static int width = 800; }
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static int GetInt(string key) { return ints.ContainsKey(key) ? ints[key] : 0; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class AsyncOperation { internal string level; public float progress; }
	public static class Application {
		public static string loadedLevelName;
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.load = new AsyncOperation { level = name }; }
	}

	// The host's side: runs frames and empties the scene.
	public static class Engine {
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; }
		internal static List<Routine> routines = new List<Routine>();
		internal static Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
		internal static AsyncOperation load;

		internal static List<T> Live<T>() where T : Behaviour {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(b => b.enabled).ToList();
		}

		internal static void Step(Routine r) {
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.until = Time.time + (wait == null ? 0 : wait.seconds);
			routines.Add(r);
		}

		public static void Clear() {
			foreach (GameObject g in GameObject.all.ToList()) g.Kill();
			routines.Clear();
			destroys.Clear();
		}

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Only Start, FixedUpdate, Update and LateUpdate are called here. Awake and OnEnable
			// never run, unlike Unity.
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started)) {
				b.started = true;
				IEnumerator r = b.Call("Start") as IEnumerator;
				if (r != null) b.StartCoroutine(r);
			}
			// FixedUpdate runs exactly once a frame whatever fixedDeltaTime is, where Unity runs
			// it as many times as fixed steps fit in the frame.
			foreach (string m in new[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Live<MonoBehaviour>()) if (b.enabled) b.Call(m);
			foreach (NavMeshAgent a in Live<NavMeshAgent>().Where(a => a.moving)) {
				Vector3 d = a.destination - a.transform.position;
				float step = a.speed * Time.deltaTime;
				a.transform.position = d.magnitude <= step ? a.destination : a.transform.position + d * (step / d.magnitude);
			}
			// A level load is done in the frame after it is asked for.
			if (load != null) {
				Clear();
				Application.loadedLevelName = load.level;
				load.progress = 1;
				load = null;
			}
			foreach (Routine r in routines.ToList())
				if (r.owner.gameObject.gone) routines.Remove(r);
				else if (Time.time >= r.until) Step(r);
			foreach (GameObject g in destroys.Keys.Where(g => Time.time >= destroys[g]).ToList()) {
				destroys.Remove(g);
				g.Kill();
			}
		}
	}
}

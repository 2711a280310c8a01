// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI), which cannot be had here.
// Only the members that the game's scripts and the console host call, doing their plain work:
// objects, frames, time, input, 2D box triggers, coroutines and scene loads. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Only nine keys exist in this stub, unlike Unity's KeyCode, which names every key and mouse
	/// button.
	/// </summary>
	public enum KeyCode { W, A, S, D, E, UpArrow, DownArrow, LeftArrow, RightArrow }

	/// <summary>
	/// The host's side of the stand-in: the objects of the loaded scene, the scene builders and one frame.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		internal static string pending;

		class Routine {
			public IEnumerator steps;
			public float wait;
		}

		public static void AddScene(string name, Action build){
			scenes [name] = build;
		}

		public static void Reset(){
			Clear ();
			pending = null;
			Time.timeScale = 1;
			Input.keys.Clear ();
			Input.keysDown.Clear ();
			Input.mouseDown = false;
		}

		public static void Frame(){
			Time.deltaTime = 0.02f * Time.timeScale;
			foreach (MonoBehaviour script in Scripts ()) {
				if (!script.started) {
					script.started = true;
					Send (script, "Start");
				}
			}
			Move ();
			Touch ();
			foreach (MonoBehaviour script in Scripts ()) {
				if (script.started)
					Send (script, "Update");
			}
			foreach (Routine routine in routines.ToArray ()) {
				routine.wait -= Time.deltaTime;
				if (routine.wait <= 0 && !Step (routine))
					routines.Remove (routine);
			}
			objects.RemoveAll (o => o.destroyed);
			Input.keysDown.Clear ();
			Input.mouseDown = false;
			if (pending != null)
				Load ();
		}

		static void Clear(){
			objects.Clear ();
			routines.Clear ();
			touching.Clear ();
		}

		static void Load(){
			Clear ();
			Application.loadedLevelName = pending;
			pending = null;
			scenes [Application.loadedLevelName] ();
		}

		internal static void StartRoutine(IEnumerator steps){
			Routine routine = new Routine { steps = steps };
			if (Step (routine))
				routines.Add (routine);
		}

		static bool Step(Routine routine){
			if (!routine.steps.MoveNext ())
				return false;
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.wait = wait != null ? wait.seconds : 0;
			return true;
		}

		static IEnumerable<MonoBehaviour> Scripts(){
			foreach (GameObject o in objects.ToArray ()) {
				foreach (Component c in o.components.ToArray ()) {
					if (c is MonoBehaviour && o.activeInHierarchy)
						yield return (MonoBehaviour)c;
				}
			}
		}

		static void Send(Component script, string message, params object[] args){
			MethodInfo method = script.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void SendAll(GameObject o, string message, Collider2D other){
			foreach (Component c in o.components.ToArray ()) {
				if (c is MonoBehaviour)
					Send (c, message, other);
			}
		}

		static void Move(){
			foreach (GameObject o in objects) {
				Rigidbody2D body = o.GetComponent<Rigidbody2D> ();
				if (body == null || !o.activeInHierarchy)
					continue;
				body.velocity = body.velocity * (1 / (1 + body.drag * Time.deltaTime));
				Vector3 step = body.velocity * Time.deltaTime;
				o.transform.position = o.transform.position + step;
			}
		}

		/// <summary>
		/// Any two overlapping active boxes get OnTriggerEnter2D and OnTriggerExit2D here, unlike
		/// Unity, which sends them only when one of the pair has a Rigidbody2D and one collider is
		/// a trigger.
		/// </summary>
		static void Touch(){
			List<Collider2D> colliders = new List<Collider2D> ();
			foreach (GameObject o in objects) {
				Collider2D c = o.GetComponent<Collider2D> ();
				if (c != null && o.activeInHierarchy)
					colliders.Add (c);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (colliders [i].Overlaps (colliders [j]))
						now.Add ((colliders [i], colliders [j]));
				}
			}
			Notify (now, touching, "OnTriggerEnter2D");
			Notify (touching, now, "OnTriggerExit2D");
			touching = now;
		}

		/// <summary>
		/// Sends the message to both sides of each pair that is not among the others.
		/// </summary>
		static void Notify(HashSet<(Collider2D, Collider2D)> pairs, HashSet<(Collider2D, Collider2D)> others, string message){
			foreach ((Collider2D a, Collider2D b) in pairs) {
				if (!others.Contains ((a, b))) {
					SendAll (a.gameObject, message, b);
					SendAll (b.gameObject, message, a);
				}
			}
		}
	}

	public class Object {
		public string name;

		public static void Destroy(Object obj){
			// Only GameObjects are handled: a component passed in stays attached in this stub,
			// unlike Unity, which removes it.
			GameObject o = obj as GameObject;
			if (o != null)
				o.destroyed = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform = new Transform ();
		internal readonly List<Component> components = new List<Component> ();
		internal bool destroyed;
		bool active = true;

		public GameObject(string name){
			this.name = name;
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value){
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T>(){
			foreach (Component c in components) {
				if (c is T)
					return (T)(object)c;
			}
			return default (T);
		}

		public static GameObject Find(string name){
			foreach (GameObject o in Engine.objects) {
				if (o.name == name && o.activeInHierarchy)
					return o;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine){
			Engine.StartRoutine (routine);
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		/// <summary>
		/// The parent's rotation and scale are ignored, unlike Unity, which applies them to the
		/// local position.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// Angles are added without wrapping, so two turns of 180 give 360 here, while Unity keeps
		/// eulerAngles within 0 to 360.
		/// </summary>
		public void Rotate(float x, float y, float z){
			eulerAngles = eulerAngles + new Vector3 (x, y, z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 right { get { return new Vector2 (1, 0); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }

		public static Vector2 operator -(Vector2 v) { return new Vector2 (-v.x, -v.y); }
		public static Vector2 operator *(Vector2 v, float f) { return new Vector2 (v.x * f, v.y * f); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color (1, 0, 0, 1); } }
	}

	public static class Mathf {
		public static float Clamp01(float value){
			return Math.Clamp (value, 0f, 1f);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static float value { get { return (float)random.NextDouble (); } }

		public static int Range(int min, int max){
			return random.Next (min, max);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Input {
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static bool mouseDown;
		public static Vector3 mousePosition;

		public static bool anyKey { get { return keys.Count > 0 || mouseDown; } }

		public static bool GetKey(KeyCode key){
			return keys.Contains (key);
		}

		public static bool GetKeyDown(KeyCode key){
			return keysDown.Contains (key);
		}

		/// <summary>
		/// Only the left button exists in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button){
			return button == 0 && mouseDown;
		}
	}

	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel(string name){
			Engine.pending = name;
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.Error.WriteLine (message);
		}

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color){
		}
	}

	public static class Cursor {
		public static bool visible = true;
	}

	public class Animator : Component {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public bool GetBool(string name){
			return bools.TryGetValue (name, out bool value) && value;
		}

		public void SetBool(string name, bool value){
			bools [name] = value;
		}
	}

	/// <summary>
	/// No gravity acts in this stub, unlike Unity, where a body with the default gravity scale
	/// falls.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float drag;
	}

	/// <summary>
	/// A box of the given size centred on its object.
	/// </summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2 (1, 1);

		internal bool Overlaps(Collider2D other){
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs (a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs (a.y - b.y) < (size.y + other.size.y) / 2;
		}

		internal bool Touches(Vector2 start, Vector2 end){
			Vector3 centre = transform.position;
			float enter = 0, leave = 1;
			return Clip (start.x, end.x - start.x, centre.x, size.x, ref enter, ref leave)
				&& Clip (start.y, end.y - start.y, centre.y, size.y, ref enter, ref leave);
		}

		/// <summary>
		/// Narrows the part [enter, leave] of the segment that lies inside the box along one axis.
		/// </summary>
		static bool Clip(float from, float along, float centre, float width, ref float enter, ref float leave){
			float min = centre - width / 2, max = centre + width / 2;
			if (along == 0)
				return from >= min && from <= max;
			float t0 = (min - from) / along, t1 = (max - from) / along;
			enter = Math.Max (enter, Math.Min (t0, t1));
			leave = Math.Min (leave, Math.Max (t0, t1));
			return enter <= leave;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		/// <summary>
		/// The first match in object creation order is returned, unlike Unity, which returns the
		/// hit nearest the start.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask){
			foreach (GameObject o in Engine.objects) {
				Collider2D c = o.GetComponent<Collider2D> ();
				if (c != null && o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0 && c.Touches (start, end))
					return new RaycastHit2D { collider = c };
			}
			return new RaycastHit2D ();
		}
	}

	public static class LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> ();

		/// <summary>
		/// An unknown name gets the next number from 1 up in this stub, unlike Unity, which returns
		/// -1 for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string name){
			if (!layers.TryGetValue (name, out int layer))
				layers [name] = layer = layers.Count + 1;
			return layer;
		}
	}

	public class Material {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer {
		public Color color;
	}

	public class AudioSource : Component {
		public int plays;

		public void Play(){
			plays++;
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				foreach (GameObject o in Engine.objects) {
					if (o.tag == "MainCamera" && o.activeInHierarchy)
						return o.GetComponent<Camera> ();
				}
				return null;
			}
		}

		/// <summary>
		/// An 800x600 screen at 100 pixels a unit, centred on the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point){
			Vector3 p = transform.position;
			return new Vector3 (p.x + (point.x - 400) / 100, p.y + (point.y - 300) / 100, p.z + point.z);
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}

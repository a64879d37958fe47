// Stand-in for the part of the Unity engine that the scripts call (UnityEngine and its UI, EventSystems,
// SceneManagement and Audio namespaces), with Engine: the host's side, which makes scenes and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The host's side: scenes by name, the current scene's objects, and the frame loop
	/// </summary>
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> (StringComparer.OrdinalIgnoreCase);
		public static List<GameObject> objects = new List<GameObject> ();		// The current scene's objects
		public static string scene; 											// The current scene's name
		public static bool quit; 												// Application.Quit was called
		internal static string _pending; 										// Scene to load at the next frame
		internal static List<(MonoBehaviour target, string method, float at)> _timers = new List<(MonoBehaviour, string, float)> ();
		internal static HashSet<GameObject> _destroyed = new HashSet<GameObject> ();
		static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)> ();

		// Press the mouse button at a pixel (from the bottom left) for one frame
		public static void Tap (float x, float y, float seconds)
		{
			Input.mousePosition = new Vector3 (x, y, 0);
			Input._down = true;
			Frame (seconds);
			Input._down = false;
		}

		public static void Frame (float seconds)
		{
			if (_pending != null) {
				scene = scenes.Keys.First (name => scenes.Comparer.Equals (name, _pending));
				_pending = null;
				objects.Clear ();
				_timers.Clear ();
				_contacts.Clear ();
				Console.WriteLine ("scene: " + scene);
				scenes [scene] ();
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = Active ().SelectMany (o => o._components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var b in behaviours.Where (b => !b._awoken)) {
				b._awoken = true;
				Call (b, "Awake");
			}
			foreach (var b in behaviours.Where (b => !b._started)) {
				b._started = true;
				Call (b, "Start");
			}
			foreach (var b in behaviours.Where (b => b.gameObject.activeInHierarchy))
				Call (b, "Update");
			foreach (var timer in _timers.Where (t => t.at <= Time.time).ToList ()) {
				_timers.Remove (timer);
				Call (timer.target, timer.method);
			}
			foreach (var animator in Active ().Select (o => o.GetComponent<Animator> ()).Where (a => a != null)) {
				animator.Step ();
				animator.gameObject.SendMessage ("OnAnimatorMove");
			}
			Contacts ();
			objects.RemoveAll (_destroyed.Contains);
			_destroyed.Clear ();
		}

		static List<GameObject> Active () => objects.Where (o => o.activeInHierarchy).ToList ();
		internal static List<Collider> Colliders () => Active ().Select (o => o.GetComponent<Collider> ()).Where (c => c != null).ToList ();

		// Sends OnCollisionEnter, then OnCollisionStay, to both colliders of each overlapping pair; OnTriggerEnter where either is a trigger
		static void Contacts ()
		{
			var now = new HashSet<(Collider, Collider)> ();
			var colliders = Colliders ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					// Any two overlapping colliders make a contact here, unlike Unity, which sends
					// collision and trigger messages only where at least one of the pair has a
					// Rigidbody.
					if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.Overlaps (b) || !now.Add ((a, b)))
						continue;
					bool first = !_contacts.Contains ((a, b)), trigger = a.isTrigger || b.isTrigger;
					if (trigger && first) {
						a.gameObject.SendMessage ("OnTriggerEnter", b);
						b.gameObject.SendMessage ("OnTriggerEnter", a);
					} else if (!trigger) {
						a.gameObject.SendMessage (first ? "OnCollisionEnter" : "OnCollisionStay", new Collision { gameObject = b.gameObject });
						b.gameObject.SendMessage (first ? "OnCollisionEnter" : "OnCollisionStay", new Collision { gameObject = a.gameObject });
					}
				}
			_contacts = now;
		}

		// Calls a method of any access by name, with the argument if it takes one
		internal static void Call (MonoBehaviour target, string method, object argument = null)
		{
			var info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke (target, info.GetParameters ().Length == 0 ? null : new [] { argument });
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	/// <summary>
	/// No == override here, so a destroyed object still compares unequal to null, unlike Unity,
	/// where a destroyed object equals null.
	/// </summary>
	public class Object {
		public string name;

		// Copies a game object and its components' fields at the given place
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject (source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only the object's own components are copied, each shallowly, and child objects are
			// left out, unlike Unity, which clones the whole hierarchy.
			foreach (var component in source._components.Where (c => !(c is Transform)))
				copy.Add (component.Copy ());
			return copy;
		}

		/// <summary>
		/// Takes only a GameObject: passing a component throws an invalid cast here, unlike Unity,
		/// where Destroy removes just that component.
		/// </summary>
		public static void Destroy (Object target) => Engine._destroyed.Add ((GameObject)target);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal Component Copy () => (Component)MemberwiseClone ();
	}

	public class MonoBehaviour : Component {
		internal bool _awoken, _started;
		public void Invoke (string method, float time) => Engine._timers.Add ((this, method, Time.time + time));
	}

	public class GameObject : Object {
		internal List<Component> _components = new List<Component> ();
		bool _active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Sets the flag only, so no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive (bool value) => _active = value;
		public T AddComponent<T> () where T : Component, new () => (T)Add (new T ());
		public T GetComponent<T> () => _components.OfType<T> ().FirstOrDefault ();

		internal Component Add (Component component)
		{
			component.gameObject = this;
			if (component is Transform) {
				_components.Remove (transform);			// A RectTransform takes the Transform's place
				transform = (Transform)component;
			}
			_components.Add (component);
			return component;
		}

		public void SendMessage (string method, object argument = null)
		{
			foreach (var behaviour in _components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (behaviour, method, argument);
		}

		public void BroadcastMessage (string method)
		{
			SendMessage (method);
			foreach (var child in transform._children.ToList ())
				child.gameObject.BroadcastMessage (method);
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.tag == tag);
	}

	public class Transform : Component {
		Transform _parent;
		internal List<Transform> _children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => _parent;
			set {
				_parent?._children.Remove (this);
				_parent = value;
				// Setting null throws here, unlike Unity, where a null parent moves the object to
				// the scene root.
				value._children.Add (this);
			}
		}

		public Transform GetChild (int index) => _children [index];

		public Vector3 position {
			// Parent scale is not applied here, unlike Unity, where each parent's scale also
			// scales the child's offset.
			get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
			set => localPosition = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation {
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}

	public class RectTransform : Transform { }

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static int width, height, sleepTimeout;

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			Console.WriteLine ("resolution: " + width + "x" + height + (fullscreen ? " full screen" : ""));
		}
	}

	// Settings as key=value lines in a file, read at the first use and written by Save
	public static class PlayerPrefs {
		static string _file = Environment.GetEnvironmentVariable ("DRAGON_SETTINGS") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "dragon", "settings.txt");
		static Dictionary<string, int> _values;

		public static string file {
			get => _file;
			set { _file = value; _values = null; }		// Read anew from the new file
		}

		static Dictionary<string, int> values => _values ?? (_values = !File.Exists (_file) ? new Dictionary<string, int> ()
			: File.ReadAllLines (_file).Select (line => line.Split ('=')).ToDictionary (pair => pair [0], pair => int.Parse (pair [1])));

		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) => values [key] = value;

		public static void Save ()
		{
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (_file)));
			File.WriteAllLines (_file, values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application {
		public static void OpenURL (string url) => Console.WriteLine ("open URL: " + url);

		public static void Quit ()
		{
			PlayerPrefs.Save ();
			Console.WriteLine ("quit");
			Engine.quit = true;
		}
	}

	public static class Input {
		internal static bool _down;
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 can read as pressed here, while Unity also reports the other buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => _down && button == 0;
	}

	public struct AnimatorStateInfo {
		internal string _name;
		public bool IsName (string name) => name == _name;
	}

	// Parameters by hash; a trigger moves to the state of its name, and where the host gave its clip an event,
	// the clip's end sends that method to the object
	public class Animator : Component {
		static Dictionary<int, string> _names = new Dictionary<int, string> ();
		Dictionary<int, float> _parameters = new Dictionary<int, float> ();
		Dictionary<int, (float length, string method)> _clipEvents = new Dictionary<int, (float, string)> ();
		List<(float at, string method)> _events = new List<(float, string)> ();
		string _state = "";

		public static int StringToHash (string name)
		{
			int hash = 17;
			foreach (char c in name)
				hash = hash * 31 + c;
			_names [hash] = name;
			return hash;
		}

		public void AddClipEvent (string trigger, float length, string method) => _clipEvents [StringToHash (trigger)] = (length, method);
		public void SetFloat (int id, float value) => _parameters [id] = value;
		public float GetFloat (int id) => _parameters.TryGetValue (id, out float value) ? value : 0;
		public void SetBool (int id, bool value) => SetFloat (id, value ? 1 : 0);
		public bool GetBool (int id) => GetFloat (id) != 0;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) => new AnimatorStateInfo { _name = _state };

		public void SetTrigger (int id)
		{
			// A hash that StringToHash has not returned throws here, unlike Unity, which only logs
			// a warning for an unknown parameter.
			_state = _names [id];
			if (_clipEvents.TryGetValue (id, out var clip))
				_events.Add ((Time.time + clip.length, clip.method));
		}

		internal void Step ()
		{
			foreach (var due in _events.Where (e => e.at <= Time.time).ToList ()) {
				_events.Remove (due);
				gameObject.SendMessage (due.method);
			}
		}
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();

		// The ray from the camera through a pixel, for a vertical field of view of 60 degrees
		public Ray ScreenPointToRay (Vector3 pixel)
		{
			float scale = (float)Math.Tan (30 * Mathf.Deg2Rad) / (Screen.height / 2f);
			var direction = new Vector3 ((pixel.x - Screen.width / 2f) * scale, (pixel.y - Screen.height / 2f) * scale, 1);
			return new Ray { origin = transform.position, direction = transform.rotation * direction };
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Transform transform;
		public float distance;
	}

	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hit) => Raycast (ray.origin, ray.direction, out hit);

		// The nearest collider along the ray, leaving out any that holds the ray's start
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			foreach (var collider in Engine.Colliders ()) {
				float distance = collider.Enter (origin, direction.normalized);
				if (distance > 0 && (hit.transform == null || distance < hit.distance))
					hit = new RaycastHit { transform = collider.transform, distance = distance };
			}
			return hit.transform != null;
		}
	}

	// A box of the given size about its object's position
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal bool Overlaps (Collider other)
		{
			var gap = transform.position - other.transform.position;
			// The box ignores the object's scale and rotation, unlike Unity's box collider, which
			// scales and turns with its object.
			return Enumerable.Range (0, 3).All (i => Math.Abs (gap [i]) < (size [i] + other.size [i]) / 2);
		}

		// The distance along the ray to where it enters the box, or -1
		internal float Enter (Vector3 origin, Vector3 direction)
		{
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float low = (transform.position [i] - size [i] / 2 - origin [i]) / direction [i];
				float high = (transform.position [i] + size [i] / 2 - origin [i]) / direction [i];
				near = Math.Max (near, Math.Min (low, high));
				far = Math.Min (far, Math.Max (low, high));
			}
			return near <= far && near > 0 ? near : -1;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public bool isKinematic, useGravity;
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound: " + clip.name);
		/// <summary>
		/// With no clip set this throws here, unlike Unity, where Stop without a clip does nothing.
		/// </summary>
		public void Stop () => Console.WriteLine ("sound stopped: " + clip.name);
	}

	public static class AudioListener {
		public static float volume = 1;
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems {

	public class PointerEventData {
		public Vector2 delta;
	}

	public interface IBeginDragHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag (PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene (string name) => Engine._pending = name;		// At the next frame
	}
}

namespace UnityEngine.Audio {

	public class AudioMixerSnapshot : Object {
		/// <summary>
		/// The time argument is ignored and nothing blends, unlike Unity, which moves to the
		/// snapshot over that many seconds.
		/// </summary>
		public void TransitionTo (float time) => Console.WriteLine ("snapshot: " + name);
	}
}

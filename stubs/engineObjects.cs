// Plain stand-in for the Unity engine (UnityEngine), which can't be had here: the objects, the
// scripts' messages and the frame loop. It renders nothing and simulates no physics; the host
// (example/ and the tests) builds the scenes and runs the frames through Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? (object)a == b : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		// Copies a prefab's whole hierarchy into the scene; script fields that pointed inside the
		// prefab point into the copy.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).copy(null, map);
			foreach (MonoBehaviour script in map.Values.OfType<MonoBehaviour>())
				for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = field.GetValue(script) as Object, other;
						if ((object)value != null && map.TryGetValue(value, out other)) field.SetValue(script, other);
					}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Deferred to the end of the frame, as Unity does.
		public static void Destroy (Object obj) { Engine.doomed.Add((GameObject)obj); }

		public static Object FindObjectOfType (Type type) {
			return GameObject.scene.Where(g => g.active).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal Component copyTo (GameObject owner) {
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			owner.components.Add(copy);
			var script = copy as MonoBehaviour;
			if (script) script.restart();
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		class Routine { public IEnumerator steps; public float wake; public int frame; }
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool started;
		List<Routine> routines = new List<Routine>();

		internal void restart () { started = false; routines = new List<Routine>(); }

		// Runs the routine at once up to its first yield, then once a frame after Update.
		public void StartCoroutine (IEnumerator routine) {
			var r = new Routine { steps = routine };
			if (advance(r)) routines.Add(r);
		}

		internal void resume () {
			foreach (Routine r in routines.ToList())
				if (r.frame != Engine.frame && Time.time >= r.wake && !advance(r)) routines.Remove(r);
		}

		bool advance (Routine r) {
			r.frame = Engine.frame;
			try {
				if (!r.steps.MoveNext()) return false;
			} catch (Exception e) {
				Engine.log(e);
				return false;
			}
			var wait = r.steps.Current as WaitForSeconds;
			r.wake = Time.time + (wait != null ? wait.seconds : 0);
			return true;
		}

		// Calls a message the way Unity does: public or private, with or without its argument.
		internal void call (string method, object arg = null) {
			MethodInfo info;
			string key = GetType().FullName + "." + method;
			if (!methods.TryGetValue(key, out info))
				methods[key] = info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null) return;
			try {
				info.Invoke(this, info.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Engine.log(e.InnerException);
			}
		}

		public static void print (object message) { Console.WriteLine(message); }
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool self = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		// Active in the hierarchy: the object and all its parents.
		public bool active { get { return self && (!transform.parent || transform.parent.gameObject.active); } set { self = value; } }
		public void SetActive (bool value) { self = value; }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }

		// By name, or by a "parent/child" path; active objects only.
		public static GameObject Find (string name) {
			string[] path = name.Split('/');
			foreach (GameObject go in scene) {
				int i = path.Length - 1;
				for (Transform t = go.transform; i >= 0 && t && t.name == path[i]; t = t.parent) i--;
				if (i < 0 && go.active) return go;
			}
			return null;
		}

		public void SendMessage (string method, object arg = null) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) script.call(method, arg);
		}

		internal GameObject copy (Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(name) { tag = tag, self = self };
			map[this] = c;
			map[transform] = c.transform;
			c.transform.parent = parent;
			c.transform.localPosition = transform.localPosition;
			c.transform.localRotation = transform.localRotation;
			foreach (Component part in components)
				if (part != transform) map[part] = part.copyTo(c);
			foreach (Transform child in transform) child.gameObject.copy(c.transform, map);
			return c;
		}

		internal IEnumerable<GameObject> tree () {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.tree()));
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position {
			get { return parent ? parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parent ? parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}
		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		public Vector3 TransformPoint (Vector3 point) { return position + rotation * point; }
		public Vector3 InverseTransformPoint (Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }
	}

	// The host's side of the engine: frames and prefabs.
	public static class Engine {
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static int frame;

		// One frame: Awake and Start for new scripts, FixedUpdate (not while time is frozen),
		// Update, coroutines, LateUpdate, then the Destroys and a pending level load.
		public static void Step () {
			frame++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour s in scripts())
				if (!s.started && live(s)) {
					s.started = true;
					s.call("Awake");
					s.call("Start");
				}
			if (Time.timeScale > 0) run("FixedUpdate");
			run("Update");
			foreach (MonoBehaviour s in scripts()) if (s.gameObject.active && !s.destroyed) s.resume();
			run("LateUpdate");
			foreach (GameObject go in doomed.ToList()) destroy(go);
			doomed.Clear();
			Application.load();
			Input.next();
		}

		// Loads a level at once, as a game starts with its first level.
		public static void Load (int level) {
			Application.LoadLevel(level);
			Application.load();
		}

		// Takes a built object out of the scene: Find does not see it and only copies of it run.
		public static GameObject Prefab (GameObject go) {
			foreach (GameObject g in go.tree()) GameObject.scene.Remove(g);
			return go;
		}

		static List<MonoBehaviour> scripts () { return GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }
		static bool live (MonoBehaviour s) { return s.enabled && s.gameObject.active && !s.destroyed; }
		static void run (string message) { foreach (MonoBehaviour s in scripts()) if (s.started && live(s)) s.call(message); }

		internal static void destroy (GameObject go) {
			if (go.destroyed) return;
			go.transform.parent = null;
			foreach (GameObject g in go.tree().ToList()) {
				g.SendMessage("OnDestroy");
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
				GameObject.scene.Remove(g);
			}
		}

		// A script's exception is printed and the frame goes on, as in Unity.
		internal static void log (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim()); }
	}
}

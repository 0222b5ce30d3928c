// Stand-in for the Unity engine's objects, transforms and frame loop (UnityEngine API), as far as the scripts call them.
// Nothing is drawn: Debug.DrawLine and print write a line to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		public static implicit operator bool (Object o) { return (object)o != null; }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public GameObject (string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
		public T AddComponent<T> () where T : Component, new() { var c = new T(); c.gameObject = this; components.Add(c); return c; }
		public Component GetComponent (Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		// The object itself first, then each child's tree in turn.
		public T[] GetComponentsInChildren<T> () where T : Component {
			return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print (object message) { Console.WriteLine(message); }
		// Runs to the first yield at once; the frame step resumes it after.
		public Coroutine StartCoroutine (IEnumerator routine) {
			var c = new Coroutine { routine = routine };
			if (Engine.Resume(c)) Engine.coroutines.Add(c);
			return c;
		}
	}

	public class Transform : Component {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent {
			get { return _parent; }
			set {
				var p = position; var r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Vector3 position {
			get { return _parent ? _parent.position + _parent.rotation * localPosition : localPosition; }
			set { localPosition = _parent ? Quaternion.Inverse(_parent.rotation) * (value - _parent.position) : value; }
		}
		public Quaternion rotation {
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public void Rotate (float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	// The host's side of the engine: the scene's objects and the frame step. Not part of the engine's API.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();

		// Empties the scene and sets time and input back, as at the engine's start.
		public static void Clear () {
			objects.Clear(); coroutines.Clear(); loads.Clear();
			Time.time = 0;
			Input.touches = new Touch[0]; Input.axes.Clear(); Input.mouseHeld = false;
		}

		// One frame: Start once, then Update, on each enabled script; then coroutines resume, loads advance and time moves on.
		public static void Step (float deltaTime) {
			Time.deltaTime = Time.smoothDeltaTime = deltaTime;
			// A coroutine started in this frame resumes from the next one.
			var waiting = coroutines.ToList();
			var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var s in scripts.Where(s => s.enabled && !s.started)) { s.started = true; Call(s, "Start"); }
			foreach (var s in scripts.Where(s => s.enabled)) Call(s, "Update");
			foreach (var c in waiting)
				if (!Resume(c)) coroutines.Remove(c);
			foreach (var l in loads.ToList()) {
				l.progress += 0.25f;
				if (!l.isDone) continue;
				loads.Remove(l);
				// The old level's objects are gone, and with them their coroutines.
				objects.Clear(); coroutines.Clear();
				Application.levels[l.level]();
			}
			Time.time += deltaTime;
		}

		static void Call (MonoBehaviour s, string method) { s.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(s, null); }

		// Moves a coroutine on unless it waits for another; false once it has ended.
		internal static bool Resume (Coroutine c) {
			if (c.routine.Current is Coroutine inner && !inner.done) return true;
			c.done = !c.routine.MoveNext();
			return !c.done;
		}
	}

	public static class Time {
		public static float time, deltaTime, smoothDeltaTime;
	}

	// Set by the host.
	public static class Screen {
		public static int width = 800, height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Set by the host each frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		public static float GetAxis (string axisName) { return axes.GetValueOrDefault(axisName); }
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
	}

	public static class Debug {
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { Console.WriteLine("DrawLine " + start + " " + end + " " + color); }
	}

	public class AsyncOperation {
		internal string level;
		public float progress;
		public bool isDone { get { return progress >= 1; } }
	}

	public static class Application {
		// The levels that the host builds in code, by name.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static AsyncOperation LoadLevelAsync (string levelName) {
			var load = new AsyncOperation { level = levelName };
			Engine.loads.Add(load);
			return load;
		}
	}
}

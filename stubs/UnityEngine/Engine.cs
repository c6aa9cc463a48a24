// A stand-in for the Unity engine, which is not rebuilt: objects, the frame loop, input, the cursor, the
// log; cameras, renderers and materials hold their settings, and nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		public string name, tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { routine = routine };
			if(coroutine.Step()) { Engine.coroutines.Add(coroutine); }
		}
	}

	class Coroutine {
		internal IEnumerator routine;
		internal float waitLeft;

		internal bool Step() {
			if(!routine.MoveNext()) { return false; }
			waitLeft = (routine.Current as WaitForSeconds)?.seconds ?? 0f;
			return true;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	// The host's side: runs a frame, clears the scene.
	public static class Engine {
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Start (once) and Update of every enabled MonoBehaviour in creation order, then the coroutines that
		// were waiting when the frame began, then LateUpdate.
		public static void RunFrame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Coroutine[] waiting = coroutines.ToArray();
			MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
			foreach(MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.enabled)) {
				if(!behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
				Call(behaviour, "Update");
			}
			foreach(Coroutine coroutine in waiting) {
				coroutine.waitLeft -= deltaTime;
				if(coroutine.waitLeft <= 0f && !coroutine.Step()) { coroutines.Remove(coroutine); }
			}
			foreach(MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.enabled && behaviour.started)) {
				Call(behaviour, "LateUpdate");
			}
			Input.keysDown.Clear();
		}

		public static void Reset() {
			components.Clear();
			coroutines.Clear();
		}

		static void Call(MonoBehaviour behaviour, string name) {
			// Only non-public instance methods are found, so a public Start, Update or LateUpdate
			// is never called here, whereas Unity calls these messages whatever their access;
			// Awake and OnEnable are never called at all.
			behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public enum KeyCode { KeypadEnter }

	public static class Input {
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		// The host presses a key: it is down in the next frame only.
		public static void Press(KeyCode key) => keysDown.Add(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Debug {
		public static void Log(object message) => System.Console.WriteLine(message);
	}

	// Set by the host.
	public static class Screen {
		/// <summary>
		/// Plain settable fields here; in Unity they are read-only and report the real screen.
		/// </summary>
		public static int width, height;
	}

	public class Camera : Behaviour {
		public RenderTexture targetTexture;

		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(camera => camera.enabled && camera.gameObject.tag == "MainCamera");
	}

	public class Renderer : Behaviour {
	}

	public class Material {
		readonly Dictionary<string, RenderTexture> textures = new Dictionary<string, RenderTexture>();

		public void SetTexture(string name, RenderTexture value) => textures[name] = value;
		public RenderTexture GetTexture(string name) => textures.GetValueOrDefault(name);
	}

	public class RenderTexture {
		public int width, height;

		public RenderTexture(int width, int height) {
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// An empty body here; Unity's Release frees the texture's hardware memory.
		/// </summary>
		public void Release() { }
	}
}

// Stand-in for the Unity engine (headless, no drawing, no sound): the host's side, not an engine type. The player
// and the tests reset the engine, build a scene, set the input and run frames through this class; it holds the
// frame loop (life cycle, fixed steps with the box physics, coroutines, OnGUI, destroys and scene switches).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static List<Touch> Touches = new List<Touch>();
		public static DeviceOrientation Orientation;
		public static SystemLanguage Language = SystemLanguage.English;
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static List<string> LoadedScenes = new List<string>();
		public static event Action<string> SceneLoaded;
		public static List<string> Errors = new List<string>();
		public static List<string> OpenedUrls = new List<string>(), ExternalCalls = new List<string>();
		public static bool QuitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<string> guiPresses = new List<string>();
		internal static readonly Dictionary<int, string> textFields = new Dictionary<int, string>();
		internal static int textFieldIndex;
		internal static string sceneName = "";
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Everything back to the start, with no callbacks; the current scene is a new empty one named sceneName.
		// Handlers of SceneLoaded are dropped too.
		public static void Reset(string sceneName = "")
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			routines.Clear();
			contacts.Clear();
			guiPresses.Clear();
			textFields.Clear();
			Input.Reset();
			Touches.Clear();
			Orientation = DeviceOrientation.Unknown;
			Time.Reset();
			Errors.Clear();
			LoadedScenes.Clear();
			SceneLoaded = null;
			OpenedUrls.Clear();
			ExternalCalls.Clear();
			QuitRequested = false;
			Language = SystemLanguage.English;
			ScreenWidth = 1280;
			ScreenHeight = 720;
			Cursor.visible = true;
			EngineHost.sceneName = sceneName;
			PlayerPrefs.Load();
		}

		// A GameObject kept out of the scene: no callbacks for it or its children, never found, kept by scene loads.
		// Children: create them, set their transform.parent to the prefab's transform, then add their components.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.keptOut = true;
			return go;
		}

		public static void SetKey(KeyCode key, bool down) { Hold(Input.keys.host, key, down); }
		public static void SetButton(string name, bool down) { Hold(Input.buttons.host, name, down); }
		public static void SetMouseButton(int button, bool down) { Hold(Input.mouseButtons.host, button, down); }
		public static void SetAxis(string name, float value) { Input.hostAxes[name] = value; }
		public static void SetMouse(Vector3 screenPosition) { Input.hostMousePosition = screenPosition; }
		public static void SetTextField(int index, string text) { textFields[index] = text; }
		public static void PressGuiButton(string label) { guiPresses.Add(label); }

		static void Hold<T>(HashSet<T> held, T x, bool down)
		{
			if (down) held.Add(x);
			else held.Remove(x);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) RunFrame();
		}

		// Frames of 1/60 s of real time, enough to cover the seconds.
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 60 - 1e-4)); }

		public static void RunFrame()
		{
			Input.NextFrame();
			Time.Advance();
			StartPending();
			while (Time.fixedNow + 0.02 <= Time.now + 1e-9)
			{
				Time.fixedNow += 0.02;
				Time.inFixedStep = true;
				foreach (MonoBehaviour b in Behaviours())
					if (Runs(b)) Call(b, "FixedUpdate");
				PhysicsStep();
				Time.inFixedStep = false;
			}
			MouseEvents();
			StartPending();
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b)) Call(b, "Update");
			ResumeCoroutines();
			textFieldIndex = 0;
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b)) Call(b, "OnGUI");
			DestroyPending();
			SwitchScenes();
		}

		// The MonoBehaviours on live objects, in creation order.
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.Live) found.AddRange(go.components.OfType<MonoBehaviour>());
			return found;
		}

		static bool Runs(MonoBehaviour b) { return b.started && b.enabled && !b.destroyed && b.go.Live; }

		static void StartPending()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !b.enabled || b.destroyed || !b.go.Live) continue;
				b.started = true;
				Call(b, "Start");
			}
		}

		// A callback by name, private or public, anywhere in the class chain; an exception is logged and the frame goes on.
		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo method = FindMethod(b.GetType(), name);
			if (method == null) return;
			try
			{
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo method;
			if (methods.TryGetValue((type, name), out method)) return method;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = method;
		}

		static void LogException(Exception e)
		{
			Console.WriteLine(e);
			Errors.Add(e.ToString());
		}

		// Awake once, then OnEnable if enabled: a component added to a live object, or its object just became live.
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (ReferenceEquals(b, null)) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.go.Live) Call(b, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		// After SetActive or a parent change: waking what became live, stopping the coroutines of what did not stay live.
		internal static void LiveChanged(GameObject go, bool wasLive)
		{
			if (go.Live && !wasLive) Activate(go);
			else if (wasLive && !go.Live) StopRoutines(go);
		}

		static void StopRoutines(GameObject go)
		{
			foreach (Component c in go.components)
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			foreach (Transform child in go.transform.children) StopRoutines(child.gameObject);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield: a yielded IEnumerator runs nested; anything else is waited on.
		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			c.waitingFor = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator)
				{
					c.stack.Push((IEnumerator)top.Current);
					continue;
				}
				c.waitingFor = top.Current;
				if (c.waitingFor is WaitForSeconds) c.resumeAt = Time.now + ((WaitForSeconds)c.waitingFor).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.steppedFrame >= Time.frameCount) return false;
			if (c.waitingFor is WaitForSeconds) return Time.now + 1e-6 >= c.resumeAt;
			if (c.waitingFor is Coroutine) return ((Coroutine)c.waitingFor).done;
			if (c.waitingFor is AsyncOperation) return ((AsyncOperation)c.waitingFor).isDone;
			return true;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner.destroyed) c.done = true;
				if (!c.done && Ready(c)) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in objects)
				if (go.Live) found.AddRange(go.components.OfType<Collider>().Where(c => c.enabled));
			return found;
		}

		// Boxes overlapping in x and y: trigger enter/stay/exit when one is a trigger, collision enter when neither is.
		static void PhysicsStep()
		{
			List<Collider> live = LiveColliders();
			Bounds[] boxes = live.Select(c => c.bounds).ToArray();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (ReferenceEquals(a.go, b.go) || !Overlap(boxes[i], boxes[j])) continue;
					touching.Add((a, b));
					bool first = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string message = first ? "OnTriggerEnter" : "OnTriggerStay";
						Send(a.go, message, b);
						Send(b.go, message, a);
					}
					else if (first)
					{
						Send(a.go, "OnCollisionEnter", new Collision(b));
						Send(b.go, "OnCollisionEnter", new Collision(a));
					}
				}
			HashSet<Collider> stillLive = new HashSet<Collider>(live);
			foreach ((Collider a, Collider b) in contacts)
				if (!touching.Contains((a, b)) && stillLive.Contains(a) && stillLive.Contains(b) && (a.isTrigger || b.isTrigger))
				{
					Send(a.go, "OnTriggerExit", b);
					Send(b.go, "OnTriggerExit", a);
				}
			contacts = touching;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		// To every MonoBehaviour of the object, enabled or not.
		static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, message, arg);
		}

		// OnMouseOver every frame and OnMouseDown in the frame button 0 goes down, to the nearest collider under the mouse.
		static void MouseEvents()
		{
			Camera camera = Camera.main;
			if (camera == null) return;
			Vector3 p = camera.ScreenToWorldPoint(Input.mousePosition);
			Collider hit = null;
			foreach (Collider c in LiveColliders())
			{
				Bounds b = c.bounds;
				if (p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && (hit == null || b.center.z < hit.bounds.center.z))
					hit = c;
			}
			if (hit == null) return;
			if (Input.mouseButtons.Down(0)) Send(hit.go, "OnMouseDown", null);
			Send(hit.go, "OnMouseOver", null);
		}

		static void DestroyPending()
		{
			Object[] destroying = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in destroying)
			{
				if (o.destroyed || o is Transform) continue;
				if (o is GameObject)
				{
					GameObject go = (GameObject)o;
					if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
					Kill(go);
				}
				else if (o is Component)
				{
					((Component)o).go.components.Remove((Component)o);
					o.destroyed = true;
				}
				else o.destroyed = true;
			}
		}

		static void Kill(GameObject go)
		{
			objects.Remove(go);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Kill(child.gameObject);
		}

		// Loads in order; one waiting for allowSceneActivation holds back the ones after it.
		static void SwitchScenes()
		{
			foreach (AsyncOperation load in pendingLoads.ToArray())
			{
				if (!load.allowSceneActivation) break;
				pendingLoads.Remove(load);
				foreach (GameObject go in objects.ToArray())
					if (go.InScene) Kill(go);
				sceneName = load.sceneName;
				load.isDone = true;
				LoadedScenes.Add(sceneName);
				// Background loads the old scene still held back go with it.
				pendingLoads.RemoveAll(l => !l.allowSceneActivation);
				if (SceneLoaded != null) SceneLoaded(sceneName);
			}
		}
	}
}

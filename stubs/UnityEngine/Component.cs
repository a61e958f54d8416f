// Stand-in for the Unity engine (headless, no drawing, no sound): components and the script base class.
// The callbacks (Awake, Start, Update, ...) are called by EngineHost's frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started; // the life cycle of a MonoBehaviour

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (value && awoken && go.Live && this is MonoBehaviour) EngineHost.Call((MonoBehaviour)this, "OnEnable");
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs at once up to its first yield, then resumes after Update each frame.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName);
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineHost.routines)
				if (ReferenceEquals(c.owner, this) && c.root == routine) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.routines)
				if (ReferenceEquals(c.owner, this)) c.done = true;
		}
	}
}

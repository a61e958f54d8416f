// Stand-in for the Unity engine (headless, no drawing, no sound): input, as set by the host through EngineHost.
// A key held down before frame N reads GetKeyDown in frame N only; GetKeyUp in the first frame after release.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Edges<KeyCode> keys = new Edges<KeyCode>();
		internal static readonly Edges<string> buttons = new Edges<string>();
		internal static readonly Edges<int> mouseButtons = new Edges<int>();
		internal static readonly Dictionary<string, float> hostAxes = new Dictionary<string, float>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 hostMousePosition;

		internal static void NextFrame()
		{
			keys.Next();
			buttons.Next();
			mouseButtons.Next();
			axes = new Dictionary<string, float>(hostAxes);
		}

		internal static void Reset()
		{
			keys.Clear(true);
			buttons.Clear(true);
			mouseButtons.Clear(true);
			hostAxes.Clear();
			axes.Clear();
			hostMousePosition = Vector3.zero;
		}

		/// <summary>
		/// An unknown axis reads 0 here, while Unity throws an ArgumentException for an axis that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// Neither call smooths here, while Unity smooths keyboard axes in GetAxis but not in
		/// GetAxisRaw.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		public static bool GetButton(string buttonName) { return buttons.Held(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttons.Up(buttonName); }
		public static bool GetKey(KeyCode key) { return keys.Held(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Down(key); }
		public static bool GetKeyUp(KeyCode key) { return keys.Up(key); }
		public static bool GetMouseButton(int button) { return mouseButtons.Held(button); }
		public static bool GetMouseButtonUp(int button) { return mouseButtons.Up(button); }

		public static bool anyKey { get { return keys.AnyHeld || buttons.AnyHeld || mouseButtons.AnyHeld; } }
		public static bool anyKeyDown { get { return keys.AnyDown || buttons.AnyDown || mouseButtons.AnyDown; } }

		public static Vector3 mousePosition { get { return hostMousePosition; } }
		public static Touch[] touches { get { return EngineHost.Touches.ToArray(); } }
		public static DeviceOrientation deviceOrientation { get { return EngineHost.Orientation; } }

		// Everything reads as released (axes 0) for the rest of this frame.
		public static void ResetInputAxes()
		{
			keys.Clear(false);
			buttons.Clear(false);
			mouseButtons.Clear(false);
			axes.Clear();
		}
	}

	// What the host holds down, what is down this frame and what was down the frame before.
	internal class Edges<T>
	{
		internal readonly HashSet<T> host = new HashSet<T>();
		HashSet<T> now = new HashSet<T>(), before = new HashSet<T>();

		internal void Next()
		{
			before = now;
			now = new HashSet<T>(host);
		}

		internal void Clear(bool hostToo)
		{
			now.Clear();
			before.Clear();
			if (hostToo) host.Clear();
		}

		internal bool Held(T x) { return now.Contains(x); }
		internal bool Down(T x) { return now.Contains(x) && !before.Contains(x); }
		internal bool Up(T x) { return !now.Contains(x) && before.Contains(x); }
		internal bool AnyHeld { get { return now.Count > 0; } }
		internal bool AnyDown { get { return now.Any(x => !before.Contains(x)); } }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Members are numbered from 0 in this stub, unlike Unity, where Backspace is 8 and Space is
	/// 32.
	/// </summary>
	public enum KeyCode
	{
		Backspace, DownArrow, Escape, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3,
		KeypadEnter, LeftArrow, R, Return, RightArrow, Space, UpArrow, W, Z
	}

	public enum DeviceOrientation { Unknown, LandscapeRight }
}

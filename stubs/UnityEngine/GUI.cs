// Stand-in for the Unity engine (headless, no drawing, no sound): immediate-mode GUI. Nothing is drawn; a button
// returns true once after EngineHost.PressGuiButton(its text), a text field returns the host's text if set.
namespace UnityEngine
{
	public class GUI
	{
		public static bool Button(Rect position, string text) { return EngineHost.guiPresses.Remove(text); }

		public static void Label(Rect position, string text) { }

		// Text fields are numbered 0, 1, 2... in the order of the calls in a frame's OnGUI pass.
		public static string TextField(Rect position, string text)
		{
			string hostText;
			return EngineHost.textFields.TryGetValue(EngineHost.textFieldIndex++, out hostText) ? hostText : text;
		}
	}
}

// Stand-in for the Unity engine (not rebuilt): immediate-mode GUI. Nothing is drawn; the controls of the
// last OnGUI pass are kept so the host can list them, and the host's one pending click presses a button.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public static GUIStyle none = new GUIStyle();
	}
	public class GUISkin : Object { }

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static List<string> controls = new List<string>();
		// Text the host typed for the next TextField.
		public static string typed;
		static Vector2 offset;

		static Rect place(string kind, Rect r, string text) {
			r.x += offset.x; r.y += offset.y;
			controls.Add(kind + " " + r + " " + text.Replace("\n", " "));
			return r;
		}
		public static void Box(Rect r, string text) { place("Box", r, text); }
		public static void Label(Rect r, string text) { place("Label", r, text); }
		public static bool Button(Rect r, string text) {
			r = place("Button", r, text);
			if (Input.click == null || !r.Contains(Input.click.Value)) return false;
			Input.click = null;
			return true;
		}
		public static string TextField(Rect r, string text, int maxLength) {
			if (typed != null) { text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed; typed = null; }
			place("TextField", r, text);
			return text;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle h, GUIStyle v) {
			offset = new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}
		public static void EndScrollView() { offset = new Vector2(0, 0); }
	}
}

// Stand-in for the Unity engine's immediate-mode GUI: draws nothing. Each frame the loop calls OnGUI for the layout, for
// the player's input if there is any (a press, or text typed) and for the repaint. A button, toggle or selection takes
// the press by its text, a control without one (a toggle, a text field) by the label drawn before it; what the repaint
// draws is kept as lines of text, one a row of the layout.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
	public enum EventType { MouseDown = 0, MouseUp = 1, keyDown = 4, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12 }

	public class Event {
		public static Event current { get; set; } = new Event();
		public EventType type = EventType.Layout;
		public KeyCode keyCode;
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent {
		public static GUIContent none { get { return new GUIContent(); } }
		public string text = string.Empty;
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public static GUIStyle none { get { return new GUIStyle(); } }
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public GUIStyle() { }
		/// <summary>
		/// Copies only the font size and the normal text color, where Unity's copy constructor
		/// copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal.textColor = other.normal.textColor; }
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), window = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	public static class GUIUtility {
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) {
			Vector3 p = pivot;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUI {
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin { get; set; } = new GUISkin();
		/// <summary>
		/// The rectangle is ignored here: the text joins the layout rows as if it were laid out,
		/// while Unity draws it at that position.
		/// </summary>
		public static void Label(Rect position, string text) { Label(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(text); }
		public static void Box(Rect position, string text) { Draw(text); }
		public static void Box(Rect position, GUIContent content) { Draw(content.text); }
		public static bool Button(Rect position, string text) { return Button(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(text); }
		public static void DrawTexture(Rect position, Texture image) { }

		// The player's input for the coming frame: the control pressed, or the field typed into and the text.
		static string pressed, field, typed;
		static string lastLabel;
		static readonly List<string> lines = new List<string>();
		static readonly StringBuilder line = new StringBuilder();
		static readonly Stack<bool> horizontal = new Stack<bool>();

		// The lines the last repaint drew.
		public static string[] Drawn { get; private set; } = new string[0];
		// Whether the last input found its control.
		public static bool Taken { get; private set; }

		public static void Press(string text) { pressed = text; field = null; Taken = false; }
		public static void Type(string label, string text) { field = label; typed = text; pressed = null; Taken = false; }

		internal static void Frame() {
			bool input = pressed != null || field != null;
			Pass(EventType.Layout);
			if (input) {
				Pass(field != null ? EventType.KeyDown : EventType.MouseUp);
				Taken = pressed == null && field == null;
				pressed = field = null;
			}
			lines.Clear();
			Pass(EventType.Repaint);
			Drawn = lines.ToArray();
		}

		static void Pass(EventType type) {
			Event.current = new Event { type = type };
			lastLabel = string.Empty;
			horizontal.Clear();
			Scene.CallAll("OnGUI");
			Flush();
		}

		internal static void Label(string text) {
			Draw(text);
			lastLabel = text;
		}

		internal static bool Button(string text) {
			Draw("[" + text + "]");
			return Hit(text);
		}

		// Whether the player presses this control now; one without text goes by the label before it.
		internal static bool Hit(string text) {
			if (Event.current.type != EventType.MouseUp || !enabled || pressed != (string.IsNullOrEmpty(text) ? lastLabel : text)) return false;
			pressed = null;
			return true;
		}

		internal static string Typed(string text, string shown) {
			Draw("<" + shown + ">");
			if (Event.current.type != EventType.KeyDown || !enabled || field != lastLabel) return text;
			field = null;
			return typed;
		}

		internal static void Draw(string text) {
			if (Event.current.type != EventType.Repaint || string.IsNullOrEmpty(text)) return;
			if (line.Length > 0) line.Append(' ');
			line.Append(text);
			if (horizontal.Count == 0 || !horizontal.Peek()) Flush();
		}

		internal static void Begin(bool row) {
			if (!row) Flush();
			horizontal.Push(row);
		}

		internal static void End() {
			if (horizontal.Count > 0) horizontal.Pop();
			if (horizontal.Count == 0 || !horizontal.Peek()) Flush();
		}

		static void Flush() {
			if (line.Length > 0) lines.Add(line.ToString());
			line.Clear();
		}
	}

	public static class GUILayout {
		/// <summary>
		/// Options carry no size in this stub, while Unity's option holds the given width or
		/// height.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) {
			GUI.Draw(((value ? "[x] " : "[ ] ") + content.text).TrimEnd());
			return GUI.Hit(content.text) ? !value : value;
		}
		/// <summary>
		/// Returns the value unchanged, so no input moves the slider, while Unity changes it as the
		/// player drags.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed(text, text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Typed(text, text); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.Typed(password, new string(maskChar, password.Length)); }
		/// <summary>
		/// Ignores xCount and lays every text out in one row, where Unity wraps the grid into rows
		/// of xCount.
		/// </summary>
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) {
			GUI.Begin(true);
			for (int i = 0; i < texts.Length; i++) {
				GUI.Draw(i == selected ? "[*" + texts[i] + "]" : "[" + texts[i] + "]");
				if (GUI.Hit(texts[i])) selected = i;
			}
			GUI.End();
			return selected;
		}
		/// <summary>
		/// Adds no gap, unlike Unity, which leaves that many pixels of space in the layout.
		/// </summary>
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.Begin(true); }
		public static void EndHorizontal() { GUI.End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.Begin(false); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Begin(false); }
		public static void EndVertical() { GUI.End(); }
		/// <summary>
		/// Returns the position unchanged, while Unity gives back the position after the player
		/// scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { GUI.Begin(false); return scrollPosition; }
		public static void EndScrollView() { GUI.End(); }
		public static void BeginArea(Rect screenRect) { GUI.Begin(false); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.Begin(false); }
		public static void EndArea() { GUI.End(); }
	}
}

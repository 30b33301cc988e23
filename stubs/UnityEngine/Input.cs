// Stand-in for the Unity engine's Input: keys, mouse and touches, fed by the Set* methods (the player's device stand-in, tests).
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Holds keyboard, mouse and touch state that the Set* methods write and the Get* methods read;
	/// EndFrame clears the one-frame down and up flags and ages the touches, and Reset also drops
	/// everything still held.
	/// </summary>
	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Only fingerId, position and phase, whereas Unity's Touch also carries deltaPosition,
	/// tapCount and more.
	/// </summary>
	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static Vector3 mouse;
		static List<Touch> touchList = new List<Touch>();

		// A press or release shows in GetKeyDown/GetKeyUp during the next frame only.
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed == held.Contains(key)) return;
			if (pressed) { held.Add(key); down.Add(key); } else { held.Remove(key); up.Add(key); }
		}
		public static void SetMouseButton(int button, bool pressed) {
			if (pressed == mouseHeld[button]) return;
			mouseHeld[button] = pressed;
			if (pressed) mouseDown[button] = true; else mouseUp[button] = true;
		}
		public static void SetMousePosition(Vector3 position) { mouse = position; }
		// The touches of the coming frame; after it Began becomes Stationary and Ended/Canceled touches go away.
		public static void SetTouches(params Touch[] touches) { touchList = new List<Touch>(touches); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++) {
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}

		internal static void Reset() {
			EndFrame();
			held.Clear();
			touchList.Clear();
			for (int i = 0; i < 3; i++) mouseHeld[i] = false;
			mouse = Vector3.zero;
		}
	}
}

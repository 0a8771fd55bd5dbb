// Engine stand-in: the touch screen and keys, driven by the typed commands (tap, key).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool s_tapped;
		static Vector3 s_mousePosition;
		static readonly List<KeyCode> s_keys = new List<KeyCode>();

		internal static void Tap(Vector3 point) { s_tapped = true; s_mousePosition = point; }
		internal static void Press(KeyCode key) { s_keys.Add(key); }
		internal static void EndFrame() { s_tapped = false; s_keys.Clear(); }

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_tapped; }
		public static int touchCount { get { return s_tapped ? 1 : 0; } }
		/// <summary>
		/// Ignores the index and always reports phase Began at the last tap, unlike Unity, which
		/// returns the touch at that index with its own phase.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { position = s_mousePosition, phase = TouchPhase.Began }; }
		public static bool GetKeyUp(KeyCode key) { return s_keys.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}

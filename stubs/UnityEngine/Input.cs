// Stand-in for the Unity engine: Input (keys and clicks the host sets for one frame; no touches).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, F = 102, Mouse0 = 323 }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_next = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_down.Contains(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		// Called by the frame loop: the keys pressed since the last frame are down for this one frame.
		internal static void NextFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_next);
			s_next.Clear();
		}
	}
}

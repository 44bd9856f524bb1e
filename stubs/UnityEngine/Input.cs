// Stand-in for the engine's touch and key input (UnityEngine): Input, Touch and TouchPhase, written for
// this game's build. PlayerLoop.Touch/Key/Tap/Drag/Pinch feed it one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		static readonly HashSet<string> keys = new HashSet<string>();

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static Touch GetTouch(int index) { return current[index]; }

		// The first touch stands in for the mouse.
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
		}

		public static bool GetKeyDown(string name) { return keys.Contains(name); }

		internal static void SetFrame(Touch[] touches, IEnumerable<string> keysDown)
		{
			current = (Touch[])touches.Clone();
			keys.Clear();
			keys.UnionWith(keysDown);
		}
	}
}

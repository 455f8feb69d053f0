// Stand-in for the Unity engine (written for this project from its callers): Input (touches and keys set by the host), Touch, TouchPhase, KeyCode, DeviceOrientation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, A, I, L, S, U, Escape }
	public enum DeviceOrientation { Unknown }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] touchesSet = new Touch[0];
		static int touchFrame;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> released = new Dictionary<KeyCode, int>();

		// The touches as the host set them for the next frame; in the frames after, a touch that began or
		// moved stays Stationary and one that ended is gone, until the host sets new ones.
		public static Touch[] touches
		{
			get
			{
				if (Engine.FrameCount == touchFrame) return (Touch[])touchesSet.Clone();
				return touchesSet.Where(t => t.phase < TouchPhase.Ended).Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
			}
		}
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { int frame; return released.TryGetValue(key, out frame) && frame == Engine.FrameCount; }

		internal static void Reset() { touchesSet = new Touch[0]; held.Clear(); released.Clear(); }

		// ---- the host's part: what it sets between frames holds from the next frame ----

		// A finger's deltaPosition is how far it moved since the touches set before.
		public static void SetTouches(params Touch[] touches)
		{
			for (int i = 0; i < touches.Length; i++)
				foreach (Touch last in touchesSet.Where(t => t.fingerId == touches[i].fingerId && touches[i].phase != TouchPhase.Began))
					touches[i].deltaPosition = new Vector2(touches[i].position.x - last.position.x, touches[i].position.y - last.position.y);
			touchesSet = touches; touchFrame = Engine.FrameCount;
		}
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else if (held.Remove(key)) released[key] = Engine.FrameCount;
		}
	}
}

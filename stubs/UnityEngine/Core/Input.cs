// Stand-in for part of the Unity engine: Input (touches, mouse and keys that the host sets before a frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0,
		Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		// Host-side wishes, applied by BeginFrame.
		static Vector2[] heldTouches = new Vector2[0];
		static readonly Queue<bool> mouseChanges = new Queue<bool>();
		static bool mouseWanted;
		static Vector3 mouseWantedPosition;
		static readonly List<KeyCode> keyPresses = new List<KeyCode>();

		// What this frame sees.
		static readonly List<Touch> current = new List<Touch>();
		static bool mouseHeld, mouseDown, mouseUp;
		static Vector3 mousePos;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		// ---- host API ----
		// These fingers are held from the next frame on: a new finger is Began for one frame, then Moved (its
		// position changed) or Stationary. Finger ids are the indexes.
		public static void SetTouches(params Vector2[] positions) { heldTouches = (Vector2[])(positions ?? new Vector2[0]).Clone(); }
		// Held fingers are Ended for one frame, then gone.
		public static void ClearTouches() { heldTouches = new Vector2[0]; }

		// Button 0: a press gives GetMouseButtonDown for one frame, a release GetMouseButtonUp for one frame.
		public static void SetMouse(Vector3 pos, bool held)
		{
			mouseWantedPosition = pos;
			if (held != mouseWanted)
			{
				mouseWanted = held;
				mouseChanges.Enqueue(held);
			}
		}

		// Down on the next frame, up on the frame after.
		public static void PressKey(KeyCode key) { keyPresses.Add(key); }

		internal static void ResetState()
		{
			heldTouches = new Vector2[0];
			mouseChanges.Clear();
			mouseWanted = false;
			mouseWantedPosition = Vector3.zero;
			keyPresses.Clear();
			current.Clear();
			mouseHeld = mouseDown = mouseUp = false;
			mousePos = Vector3.zero;
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void BeginFrame()
		{
			// Touches.
			var previous = new Dictionary<int, Touch>();
			foreach (Touch t in current)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) previous[t.fingerId] = t;
			current.Clear();
			for (int i = 0; i < heldTouches.Length; i++)
			{
				var t = new Touch { fingerId = i, position = heldTouches[i] };
				if (previous.TryGetValue(i, out Touch old))
				{
					t.deltaPosition = t.position - old.position;
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
					previous.Remove(i);
				}
				else t.phase = TouchPhase.Began;
				current.Add(t);
			}
			foreach (Touch old in previous.Values)
			{
				Touch t = old;
				t.phase = TouchPhase.Ended;
				t.deltaPosition = Vector2.zero;
				current.Add(t);
			}
			current.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));

			// Mouse: one queued press or release per frame.
			mouseDown = mouseUp = false;
			if (mouseChanges.Count > 0)
			{
				bool held = mouseChanges.Dequeue();
				if (held && !mouseHeld) mouseDown = true;
				if (!held && mouseHeld) mouseUp = true;
				mouseHeld = held;
			}
			mousePos = mouseWantedPosition;

			// Keys.
			keysUp.Clear();
			foreach (KeyCode k in keysDown) keysUp.Add(k);
			keysDown.Clear();
			foreach (KeyCode k in keyPresses) keysDown.Add(k);
			keyPresses.Clear();
		}

		// ---- script API ----
		public static int touchCount { get { return current.Count; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Touch[] touches { get { return current.ToArray(); } }

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? mouseHeld : keysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? mouseDown : keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? mouseUp : keysUp.Contains(key); }
	}
}

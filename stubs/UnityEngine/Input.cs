// Stands in for the Unity engine: UnityEngine.Input and the touch types, fed by the mouse, fingers and keys that the host queues.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal enum EventKind { TouchDown, TouchUp, KeyDown, KeyUp }

		struct Event
		{
			public EventKind m_Kind;
			public int m_Finger;
			public float m_X;
			public float m_Y;
			public KeyCode m_Key;
		}

		static List<Event> s_Queue = new List<Event>();
		static Vector3 s_MousePosition;
		static bool s_Mouse;
		static bool s_MouseDown;
		static bool s_MouseUp;
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static List<Touch> s_Touches = new List<Touch>();

		internal static void Queue(EventKind kind, int finger, float x, float y, KeyCode key)
		{
			Event e = new Event();
			e.m_Kind = kind;
			e.m_Finger = finger;
			e.m_X = x;
			e.m_Y = y;
			e.m_Key = key;
			s_Queue.Add(e);
		}

		// edges last one frame; an event that would give the same finger or key a second edge in this frame waits for the next.
		// A finger lifted is reported Ended for one frame; finger 0 drives the mouse.
		internal static void NextFrame()
		{
			s_MouseDown = false;
			s_MouseUp = false;
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < s_Touches.Count; i++)
			{
				Touch t = s_Touches[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				s_Touches[i] = t;
			}
			HashSet<int> fingerEdges = new HashSet<int>();
			HashSet<KeyCode> keyEdges = new HashSet<KeyCode>();
			while (s_Queue.Count > 0)
			{
				Event e = s_Queue[0];
				if (e.m_Kind == EventKind.TouchDown || e.m_Kind == EventKind.TouchUp)
				{
					if (!fingerEdges.Add(e.m_Finger))
						break;
					bool down = e.m_Kind == EventKind.TouchDown;
					Vector2 position = new Vector2(e.m_X, e.m_Y);
					int index = s_Touches.FindIndex(t => t.fingerId == e.m_Finger);
					if (index >= 0)
					{
						Touch t = s_Touches[index];
						t.deltaPosition = position - t.position;
						t.position = position;
						t.phase = !down ? TouchPhase.Ended : t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
						s_Touches[index] = t;
					}
					else if (down)
					{
						Touch t = new Touch();
						t.fingerId = e.m_Finger;
						t.position = position;
						// Fixed at 1 here, while Unity counts quick repeated taps.
						t.tapCount = 1;
						t.phase = TouchPhase.Began;
						s_Touches.Add(t);
					}
					if (e.m_Finger == 0)
					{
						s_MousePosition = new Vector3(e.m_X, e.m_Y, 0f);
						if (down != s_Mouse)
						{
							s_Mouse = down;
							s_MouseDown = down;
							s_MouseUp = !down;
						}
					}
				}
				else
				{
					if (keyEdges.Contains(e.m_Key))
						break;
					keyEdges.Add(e.m_Key);
					bool down = e.m_Kind == EventKind.KeyDown;
					if (down && s_Keys.Add(e.m_Key))
						s_KeysDown.Add(e.m_Key);
					else if (!down && s_Keys.Remove(e.m_Key))
						s_KeysUp.Add(e.m_Key);
				}
				s_Queue.RemoveAt(0);
			}
		}

		internal static void Reset()
		{
			s_Queue.Clear();
			s_MousePosition = Vector3.zero;
			s_Mouse = s_MouseDown = s_MouseUp = false;
			s_Keys.Clear();
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_Touches.Clear();
		}

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		/// <summary>
		/// Only button 0 can read as pressed here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		// Fire1 is the left mouse button
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && s_Mouse; }
		/// <summary>
		/// Names other than Fire1 give false here, where Unity throws for a button its input
		/// settings do not define.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && s_MouseDown; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && s_MouseUp; }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }


		// the fingers down, and those lifted in this frame
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		/// <summary>
		/// Fixed at zero, and inputString fixed empty, unlike Unity on a device, which reports the
		/// accelerometer and the characters typed this frame.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static string inputString { get { return ""; } }
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	// the keys the host can press (Escape is Android's back key)
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool active { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text, keyboardType, true); }

		/// <summary>
		/// Ignores the keyboard type and autocorrection and shows nothing, and the stub never
		/// updates text or active afterwards, unlike Unity's on-screen keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text;
			k.active = true;
			return k;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}
}

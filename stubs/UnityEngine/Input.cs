// Stand-in for the Unity engine: Input (touches, the mouse that mirrors the first touch, keys), Screen and the touch keyboard, all fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly List<Touch> s_Touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_NextDown = new HashSet<KeyCode>(), s_NextUp = new HashSet<KeyCode>();
		internal static (TouchPhase phase, Vector2 position)? s_NextTouch;
		static Vector3 s_MousePosition;

		public static int touchCount => s_Touches.Count;
		public static Touch[] touches => s_Touches.ToArray();
		public static Touch GetTouch(int index) => s_Touches[index];
		public static Vector3 mousePosition => s_MousePosition;
		public static bool GetMouseButton(int button) => button == 0 && s_Touches.Count > 0 && s_Touches[0].phase != TouchPhase.Ended && s_Touches[0].phase != TouchPhase.Canceled;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Began;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Ended;
		public static bool GetKey(KeyCode key) => s_Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

		internal static void NextFrame()
		{
			Touch? last = s_Touches.Count > 0 ? s_Touches[0] : (Touch?)null;
			s_Touches.Clear();
			if (s_NextTouch.HasValue)
			{
				var (phase, pos) = s_NextTouch.Value;
				Vector2 from = last.HasValue && phase != TouchPhase.Began ? last.Value.position : pos;
				s_Touches.Add(new Touch { position = pos, deltaPosition = pos - from, phase = phase, tapCount = 1, deltaTime = Time.unscaledDeltaTime });
				s_MousePosition = pos;
			}
			else if (last.HasValue && last.Value.phase != TouchPhase.Ended && last.Value.phase != TouchPhase.Canceled)
				s_Touches.Add(new Touch { position = last.Value.position, phase = TouchPhase.Stationary, tapCount = 1, deltaTime = Time.unscaledDeltaTime });
			s_NextTouch = null;
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_NextDown) { s_Down.Add(k); s_Held.Add(k); }
			foreach (KeyCode k in s_NextUp) { s_Up.Add(k); s_Held.Remove(k); }
			s_NextDown.Clear();
			s_NextUp.Clear();
		}

		internal static void Reset()
		{
			s_Touches.Clear();
			s_Held.Clear();
			s_NextTouch = null;
			s_NextDown.Clear();
			s_NextUp.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_MousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_Current;
		string m_Text;
		bool m_Active;

		public static bool hideInput { get; set; }
		public static bool isSupported => true;
		public static bool visible => s_Current != null && s_Current.m_Active;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			if (s_Current != null) s_Current.m_Active = false;
			return s_Current = new TouchScreenKeyboard { m_Text = text ?? "", m_Active = true };
		}

		public string text { get => m_Text; set => m_Text = value ?? ""; }
		public bool active { get => m_Active; set => m_Active = value; }
		public bool done { get; internal set; }
		public bool wasCanceled { get; internal set; }
	}
}

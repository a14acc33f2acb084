// Stand-in for the Unity engine: Input (one touch, the back key), Screen and the touch keyboard, all fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }
	public enum TouchScreenKeyboardType { Default = 0 }
	/// <summary>KeyCode.Escape is the Android back button.</summary>
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly List<Touch> s_Touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_NextDown = new HashSet<KeyCode>();
		internal static (TouchPhase phase, Vector2 position)? s_NextTouch;

		public static Touch[] touches => s_Touches.ToArray();
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

		internal static void NextFrame()
		{
			Touch? last = s_Touches.Count > 0 ? s_Touches[0] : (Touch?)null;
			s_Touches.Clear();
			if (s_NextTouch.HasValue)
				s_Touches.Add(new Touch { position = s_NextTouch.Value.position, phase = s_NextTouch.Value.phase });
			else if (last.HasValue && last.Value.phase != TouchPhase.Ended)
				s_Touches.Add(new Touch { position = last.Value.position, phase = TouchPhase.Stationary });
			s_NextTouch = null;
			s_Down.Clear();
			s_Down.UnionWith(s_NextDown);
			s_NextDown.Clear();
		}

		internal static void Reset()
		{
			s_Touches.Clear();
			s_NextTouch = null;
			s_NextDown.Clear();
			s_Down.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1024 by 768 in this stub, whereas Unity reports the size of the
		/// real display.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_Current;
		string m_Text;

		public static bool hideInput { get; set; }
		public static bool visible => s_Current != null && s_Current.active;
		/// <summary>
		/// The keyboard type, autocorrection and multiline arguments are ignored in this stub,
		/// while Unity passes them on to the on-screen keyboard it opens.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
		{
			if (s_Current != null) s_Current.active = false;
			return s_Current = new TouchScreenKeyboard { m_Text = text ?? "", active = true };
		}

		public string text { get => m_Text; set => m_Text = value ?? ""; }
		public bool active { get; set; }
	}
}

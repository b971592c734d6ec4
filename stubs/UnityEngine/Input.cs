// Stand-in for UnityEngine's input and device classes (Input, Touch, TouchPhase, KeyCode, Screen,
// SystemInfo): the host sets the input state and the screen size; SystemInfo gives fixed values; nothing
// is read from a device.
// Host side: Input.mousePosition is settable; Input.SetMouseButton(button, down) holds or lets go a button
// (GetMouseButtonDown/Up are true for the frame it changes); Input.SetTouches(touches) sets the touches on
// screen; Input.PressKey(key) makes GetKeyDown(key) true for one frame. The player loop calls
// Input.EndFrame() at the end of each frame: one-frame state clears, touches that Began or Moved become
// Stationary, and those that Ended or were Canceled leave. Input.ResetState() clears it all.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode
	{
		Escape = 27, F1 = 282, F2 = 283, F3 = 284, F6 = 287, F12 = 293
	}

	public struct Touch
	{
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public static class Input
	{
		static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static bool GetMouseButton(int button) { return Valid(button) && s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return Valid(button) && s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return Valid(button) && s_Up[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

		static bool Valid(int button)
		{
			if (button < 0 || button > 2) throw new ArgumentException("Invalid mouse button index.");
			return true;
		}

		// Host setters.
		public static void SetMouseButton(int button, bool down)
		{
			Valid(button);
			if (s_Held[button] == down) return;
			s_Held[button] = down;
			if (down) s_Down[button] = true; else s_Up[button] = true;
		}

		public static void SetTouches(params Touch[] touches) { s_Touches = (Touch[])(touches ?? new Touch[0]).Clone(); }

		public static void PressKey(KeyCode key) { s_Keys.Add(key); }

		static int s_EndedFrame = -1;

		// Called once per frame; a second call in the same frame changes nothing.
		internal static void EndFrame()
		{
			if (s_EndedFrame == EngineHost.frame) return;
			s_EndedFrame = EngineHost.frame;
			Array.Clear(s_Down, 0, 3);
			Array.Clear(s_Up, 0, 3);
			s_Keys.Clear();
			List<Touch> left = new List<Touch>();
			foreach (Touch t in s_Touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				left.Add(new Touch(t.position, TouchPhase.Stationary));
			}
			s_Touches = left.ToArray();
		}

		internal static void ResetState()
		{
			Array.Clear(s_Held, 0, 3);
			Array.Clear(s_Down, 0, 3);
			Array.Clear(s_Up, 0, 3);
			s_Keys.Clear();
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
			s_EndedFrame = -1;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; } = "Stand-in device";
		public static string graphicsDeviceName { get; } = "Stand-in renderer";
		public static string operatingSystem { get; } = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
	}
}

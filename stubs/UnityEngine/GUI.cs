// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUI.WindowFunction, GUIContent, GUISkin, GUIStyle,
// GUIStyleState, GUIText, GUIUtility, Event, EventType, FocusType, TextAnchor, TextAlignment): nothing is
// drawn. A host clicks a control with GUI.Press(label): during the next frame's OnGUI the enabled Button,
// Toggle or SelectionGrid entry with exactly that label acts as clicked, once. The player loop calls
// GUI.BeginFrame() before the frame's OnGUI calls and GUI.EndFrame() after them (see PlainHooks.cs); a press
// left unused then is dropped. GUI.ResetState() clears it all.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, Repaint = 7 }
	public enum FocusType { Passive = 2 }
	public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }
	public enum TextAlignment { Center = 1 }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static List<string> s_Pending = new List<string>();
		static List<string> s_Active = new List<string>();
		static GUISkin s_Skin;

		public static bool enabled = true;
		public static GUISkin skin { get { return s_Skin ?? (s_Skin = new GUISkin()); } }

		// Host: the control with this label acts as clicked during the next frame's OnGUI.
		public static void Press(string label) { s_Pending.Add(label); }

		static int s_BegunFrame = -1;

		// Called once per frame; a second call in the same frame changes nothing.
		internal static void BeginFrame()
		{
			if (s_BegunFrame == EngineHost.frame) return;
			s_BegunFrame = EngineHost.frame;
			s_Active = s_Pending;
			s_Pending = new List<string>();
			GUIUtility.s_NextId = 1;
		}

		internal static void EndFrame() { s_Active.Clear(); }

		internal static void ResetState()
		{
			s_Pending.Clear();
			s_Active.Clear();
			s_Skin = null;
			enabled = true;
			s_BegunFrame = -1;
		}

		// A click is waiting for a control this frame.
		internal static bool Clicking { get { return s_Active.Count > 0; } }

		static bool Clicked(string label)
		{
			return enabled && label != null && s_Active.Remove(label);
		}

		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return Clicked(text); }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text, int maxLength) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return Clicked(text) ? !value : value; }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			for (int i = 0; i < texts.Length; i++)
				if (Clicked(texts[i])) return i;
			return selected;
		}

		public static void DrawTexture(Rect position, Texture image) { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }

		// The window's contents run through func, once per call.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static void DragWindow(Rect position) { }
	}

	public static class GUIUtility
	{
		internal static int s_NextId = 1;
		public static int GetControlID(FocusType focus) { return s_NextId++; }
	}

	// Current event: MouseDown while a GUI.Press click waits for its control this frame, else Repaint.
	public class Event
	{
		static readonly Event s_Current = new Event();
		public static Event current { get { return s_Current; } }
		internal EventType type { get { return GUI.Clicking ? EventType.MouseDown : EventType.Repaint; } }
		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public class GUIContent
	{
		internal string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public bool stretchWidth = true;
		public GUIStyleState normal = new GUIStyleState();

		internal GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			alignment = other.alignment;
			stretchWidth = other.stretchWidth;
			normal = new GUIStyleState { background = other.normal.background };
		}

		// Plain text metrics: each character 0.6 of the font size wide, each line 1.2 of it high
		// (font size 0 is the default 13).
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2((float)Math.Ceiling(longest * size * 0.6f), (float)Math.Ceiling(lines.Length * size * 1.2f));
		}
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
	}
}

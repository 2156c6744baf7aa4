// Stand-in for the Unity engine: immediate-mode GUI. Buttons answer the MouseUp event inside their
// rect, sliders follow the pointer, and every text and texture drawn on the Repaint pass is kept
// in order so the host can read the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, nothing is rendered: widgets only record their text or texture on Repaint, and
	/// every style argument is ignored.
	/// </summary>
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, Used = 12 }
	public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5 }

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public int button;
		public static Event current;
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
		public void Use() { type = EventType.Used; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public int fontSize;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
			alignment = other.alignment;
			font = other.font;
			fontSize = other.fontSize;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}
		static GUIStyleState Copy(GUIStyleState s)
		{
			GUIStyleState c = new GUIStyleState();
			c.textColor = s.textColor;
			c.background = s.background;
			return c;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public static class GUI
	{
		// What the last Repaint pass drew, in order.
		public class Drawn
		{
			public Rect rect;
			public string text;
			public Texture image;
			public bool button;
		}
		internal static readonly List<Drawn> drawn = new List<Drawn>();
		public static Color color = Color.white;

		static void Draw(Rect rect, string text, Texture image, bool button)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint) return;
			Drawn d = new Drawn();
			d.rect = rect;
			d.text = text;
			d.image = image;
			d.button = button;
			drawn.Add(d);
		}

		static bool Clicked(Rect rect)
		{
			Event e = Event.current;
			// Unlike Unity, any MouseUp inside the rect counts as a click, with no need for the
			// press to have started on the button.
			if (e == null || e.type != EventType.MouseUp || !rect.Contains(e.mousePosition)) return false;
			e.Use();
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Draw(position, text, null, false); }
		public static void Label(Rect position, Texture image) { Draw(position, null, image, false); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw(position, content.text, content.image, false); }

		public static bool Button(Rect position, string text) { Draw(position, text, null, true); return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { Draw(position, text, null, true); return Clicked(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { Draw(position, null, image, true); return Clicked(position); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Event e = Event.current;
			// Unlike Unity, the slider draws nothing, leaves the event unused and stops following
			// a drag once the pointer leaves the rect.
			if (e != null && (e.type == EventType.MouseDown || e.type == EventType.MouseDrag) && position.Contains(e.mousePosition))
			{
				float f = Mathf.Clamp((e.mousePosition.x - position.x) / position.width, 0, 1);
				value = leftValue + f * (rightValue - leftValue);
			}
			return value;
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			// Typing is ignored and maxLength is never checked; Unity edits the text.
			Draw(position, text, null, false);
			return text;
		}
	}
}

// Stand-in for Unity (UnityEngine): immediate-mode GUI. Nothing is drawn; each call of the
// frame is kept (kind, text, rect, font size, background colour) for the start to print and the
// tests to read. Buttons and sliders answer to the mouse. Written from the scripts' calls.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, MiddleLeft }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
		}

		private static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { textColor = s.textColor, background = s.background }; }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), toggle = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName) { return customStyles.FirstOrDefault(s => s.name == styleName); }
	}

	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent();
		public string text = "";
	}

	// One GUI call of the frame.
	public struct GUICall
	{
		public string kind, text;
		public Rect rect;
		public int fontSize;
		// The colour of the style's background texture, where it has one.
		public Color? colour;

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" {2} font {3}", kind, text, rect, fontSize) + (colour != null ? " colour " + colour : "");
		}
	}

	public static class GUI
	{
		private static GUISkin currentSkin;

		internal static readonly List<GUICall> drawn = new List<GUICall>();

		// What OnGUI drew in the last frame.
		public static GUICall[] Drawn { get { return drawn.ToArray(); } }

		public static GUISkin skin { get { return currentSkin ?? (currentSkin = new GUISkin()); } set { currentSkin = value; } }

		// GUI rects have their origin top left.
		private static Vector2 Pointer { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		private static void Keep(string kind, string text, Rect rect, GUIStyle style)
		{
			Texture2D background = style == null ? null : style.normal.background;
			drawn.Add(new GUICall { kind = kind, text = text, rect = rect, fontSize = style == null ? 0 : style.fontSize, colour = background == null ? (Color?)null : background.GetPixel(0, 0) });
		}

		// True in the frame in which the left button is let go inside rect.
		public static bool Button(Rect rect, string text) { return Button(rect, text, skin.button); }

		public static bool Button(Rect rect, string text, GUIStyle style)
		{
			Keep("Button", text, rect, style);
			return Input.GetMouseButtonUp(0) && rect.Contains(Pointer);
		}

		public static void Label(Rect rect, string text) { Label(rect, text, skin.label); }
		public static void Label(Rect rect, string text, GUIStyle style) { Keep("Label", text, rect, style); }
		public static void Box(Rect rect, GUIContent content, GUIStyle style) { Keep("Box", content.text, rect, style); }

		// Follows the pointer while the left button is held inside rect.
		public static float HorizontalSlider(Rect rect, float value, float min, float max)
		{
			if (Input.GetMouseButton(0) && rect.Contains(Pointer))
				value = min + (Input.mousePosition.x - rect.x) / rect.width * (max - min);
			Keep("Slider", value.ToString("0.00", CultureInfo.InvariantCulture), rect, null);
			return value;
		}
	}
}

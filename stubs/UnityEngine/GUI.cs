// Stand-in for the engine's immediate-mode GUI (UnityEngine), written for this game's build.
// Nothing is drawn: each call records its control in GUI.Controls, and a touch that ended this
// frame on an enabled control is what clicks it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		public class Control
		{
			public string kind, text;
			public Rect rect;
			public string value;
			public bool enabled;
		}

		public static List<Control> Controls = new List<Control>();
		public static Matrix4x4 matrix;
		public static GUISkin skin;
		public static bool enabled;
		public static int depth;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		static GUI()
		{
			ResetState();
		}

		// Not engine API: the player loop calls these.
		public static void BeginFrame()
		{
			Controls.Clear();
		}

		public static void ResetState()
		{
			matrix = Matrix4x4.identity;
			skin = null;
			enabled = true;
			depth = 0;
			groups.Clear();
		}

		public static void Reset()
		{
			BeginFrame();
			ResetState();
		}

		public static void Label(Rect position, string text)
		{
			Record("Label", text, position, "");
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", text, position, "");
		}

		public static void Label(Rect position, Texture image)
		{
			Record("Label", Name(image), position, "");
		}

		public static void Box(Rect position, string text)
		{
			Record("Box", text, position, "");
		}

		public static void Box(Rect position, Texture image)
		{
			Record("Box", Name(image), position, "");
		}

		public static bool Button(Rect position, string text)
		{
			float x;
			return Hit(Record("Button", text, position, ""), out x);
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = rows > 0 ? position.height / rows : 0;
			var cells = new List<Control>();
			float x;
			for (int i = 0; i < texts.Length; i++)
			{
				Control c = Record("SelectionGrid", texts[i], new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h), "");
				cells.Add(c);
				if (Hit(c, out x))
					selected = i;
			}
			for (int i = 0; i < cells.Count; i++)
				cells[i].value = i == selected ? "selected" : "";
			return selected;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Control c = Record("Toggle", text, position, "");
			float x;
			if (Hit(c, out x))
				value = !value;
			c.value = value.ToString();
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Control c = Record("HorizontalSlider", "", position, "");
			// The thumb (assumed 10 GUI units wide) centres on the touch, so both ends can be reached.
			float x, t = position.width > 10 ? c.rect.width * 10 / position.width : 0;
			if (Hit(c, out x))
				value = Math.Clamp(leftValue + (x - c.rect.x - t / 2) / (c.rect.width - t) * (rightValue - leftValue), Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
			c.value = value.ToString(CultureInfo.InvariantCulture);
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			Vector2 o = Origin();
			groups.Push(new Vector2(o.x + position.x, o.y + position.y));
		}

		public static void EndGroup()
		{
			if (groups.Count > 0)
				groups.Pop();
		}

		static Vector2 Origin()
		{
			return groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
		}

		static string Name(Texture image)
		{
			return image != null ? image.name : "";
		}

		// The rect on screen (top-left origin): offset by the open groups, then through GUI.matrix.
		static Control Record(string kind, string text, Rect r, string value)
		{
			Vector2 o = Origin();
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width + o.x, r.y + r.height + o.y, 0));
			var c = new Control { kind = kind, text = text, value = value, enabled = enabled,
				rect = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y)) };
			Controls.Add(c);
			return c;
		}

		// True when a touch ended this frame inside the enabled control; x is its screen x.
		static bool Hit(Control c, out float x)
		{
			x = 0;
			if (!c.enabled)
				return false;
			foreach (Touch t in Input.touches)
			{
				var p = new Vector2(t.position.x, Screen.height - t.position.y);
				if (t.phase == TouchPhase.Ended && c.rect.Contains(p))
				{
					x = p.x;
					return true;
				}
			}
			return false;
		}
	}

	public class GUISkin : Object
	{
	}

	public class GUIStyle
	{
		// No font is loaded here: text is measured with an assumed average glyph size in GUI units.
		const float CharWidth = 8f, LineHeight = 18f;

		public float CalcHeight(GUIContent content, float width)
		{
			int perLine = Math.Max(1, (int)(width / CharWidth)), lines = 0;
			foreach (string line in (content == null || content.text == null ? "" : content.text).Split('\n'))
				lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			return lines * LineHeight;
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}

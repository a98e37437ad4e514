// Stand-in for the Unity engine (not Unity's code): immediate-mode GUI. OnGUI runs once a frame
// with the frame's input event; every drawn item goes into the frame's screen list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type;
		public Vector2 mousePosition;
		public KeyCode keyCode;
		public int button;
		public void Use() { type = EventType.Used; }
	}

	public class Font : Object { }

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; normal = other.normal; hover = other.hover; active = other.active;
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter },
			box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter }, textField = new GUIStyle { name = "textfield" };
		public GUIStyle[] customStyles = { new GUIStyle { name = "custom" } };
	}

	/// <summary>One drawn item of a frame: its kind (box, label, button, texture, textfield, slider), screen rect and text or texture name.</summary>
	public class ScreenItem
	{
		public string kind, text;
		public Rect rect;
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} [{1:0},{2:0} {3:0}x{4:0}] {5}", kind, rect.x, rect.y, rect.width, rect.height, text);
		}
	}

	public static class GUI
	{
		class Group { public Vector2 offset; public Rect clip; }
		static readonly Stack<Group> groups = new Stack<Group>();
		static GUISkin skinNow, defaultSkin = new GUISkin();
		internal static int controlId, focus = -1, hot = -1;
		internal static List<ScreenItem> drawn = new List<ScreenItem>();

		public static GUISkin skin { get { return skinNow ?? defaultSkin; } set { skinNow = value; } }
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;

		internal static void ResetState() { focus = hot = -1; drawn.Clear(); defaultSkin = new GUISkin(); }
		internal static void BeginCall() { groups.Clear(); matrix = Matrix4x4.identity; skinNow = null; depth = 0; color = Color.white; }

		// Where a rect of the current group lands on the screen, and whether the pointer is in it.
		static Vector2 Offset { get { return groups.Count > 0 ? groups.Peek().offset : Vector2.zero; } }
		internal static Rect ToScreen(Rect r)
		{
			Vector2 o = Offset;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.xMax + o.x, r.yMax + o.y, 0));
			return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
		}
		internal static Vector2 ScreenMouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
		internal static Vector2 LocalMouse
		{
			get
			{
				Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(ScreenMouse.x, ScreenMouse.y, 0));
				return new Vector2(p.x, p.y) - Offset;
			}
		}
		static bool Inside(Rect r)
		{
			if (groups.Count > 0 && !groups.Peek().clip.Contains(ScreenMouse)) return false;
			return r.Contains(LocalMouse);
		}
		static EventType Type { get { return Event.current != null ? Event.current.type : EventType.Repaint; } }

		internal static void Record(string kind, Rect r, string text) { drawn.Add(new ScreenItem { kind = kind, rect = ToScreen(r), text = text ?? "" }); }
		static string NameOf(Texture t) { return t ? "<" + t.name + ">" : ""; }

		public static void Label(Rect r, string text) { Record("label", r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", r, text); }
		public static void Label(Rect r, Texture image) { Record("label", r, NameOf(image)); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Record("label", r, NameOf(image)); }
		public static void Box(Rect r, string text) { Record("box", r, text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", r, text); }
		public static void DrawTexture(Rect r, Texture image) { Record("texture", r, NameOf(image)); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Record("texture", r, NameOf(image)); }

		public static bool Button(Rect r, string text) { return Button(r, text, skin.button); }
		public static bool Button(Rect r, Texture image) { return Button(r, NameOf(image), skin.button); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, NameOf(image), style); }
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			int id = ++controlId;
			Record("button", r, text);
			if (Type == EventType.MouseDown && Inside(r)) { hot = id; Event.current.Use(); }
			else if (Type == EventType.MouseUp && hot == id)
			{
				hot = -1;
				if (Inside(r)) { Event.current.Use(); return true; }
			}
			return false;
		}

		public static string TextField(Rect r, string text) { return TextField(r, text, int.MaxValue); }
		public static string TextField(Rect r, string text, int maxLength)
		{
			int id = ++controlId;
			if (Type == EventType.MouseDown) { if (Inside(r)) { focus = id; Event.current.Use(); } else if (focus == id) focus = -1; }
			if (focus == id && Input.typed.Length > 0)
			{
				foreach (char ch in Input.typed) text = ch == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + ch;
				Input.typed = "";
			}
			if (text.Length > maxLength) text = text.Substring(0, maxLength);
			Record("textfield", r, text);
			return text;
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			int id = ++controlId;
			if (Type == EventType.MouseDown && Inside(r)) { hot = id; Event.current.Use(); }
			if (hot == id && (Type == EventType.MouseDown || Type == EventType.MouseDrag || Type == EventType.MouseUp))
			{
				value = Mathf.Lerp(left, right, Mathf.InverseLerp(r.x, r.xMax, LocalMouse.x));
				if (Type == EventType.MouseUp) hot = -1;
				Event.current.Use();
			}
			Record("slider", r, value.ToString("0.00", CultureInfo.InvariantCulture));
			return value;
		}

		public static void BeginGroup(Rect r) { BeginGroup(r, Vector2.zero); }
		static void BeginGroup(Rect r, Vector2 scroll)
		{
			Rect clip = ToScreen(r);
			if (groups.Count > 0)
			{
				Rect outer = groups.Peek().clip;
				clip = Rect.MinMaxRect(Mathf.Max(clip.xMin, outer.xMin), Mathf.Max(clip.yMin, outer.yMin), Mathf.Min(clip.xMax, outer.xMax), Mathf.Min(clip.yMax, outer.yMax));
			}
			groups.Push(new Group { offset = Offset + r.position - scroll, clip = clip });
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { BeginGroup(position, scrollPosition); return scrollPosition; }
		public static void EndScrollView() { EndGroup(); }
	}

	public static class GUILayout
	{
		static Rect area;
		static float y;
		public static void BeginArea(Rect r) { area = r; y = 0; GUI.BeginGroup(r); }
		public static void EndArea() { GUI.EndGroup(); }
		public static bool Button(string text)
		{
			float h = Mathf.Max(20, GUI.skin.button.fontSize + 10);
			bool clicked = GUI.Button(new Rect(0, y, area.width, h), text);
			y += h + 4;
			return clicked;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static partial class Engine
	{
		/// <summary>The last frame's screen: every drawn GUI item, in drawing order.</summary>
		public static List<ScreenItem> ScreenItems = new List<ScreenItem>();
		/// <summary>The last frame's screen item whose text is the given one (or contains it), or null.</summary>
		public static ScreenItem OnScreen(string text)
		{
			return ScreenItems.LastOrDefault(i => i.text == text) ?? ScreenItems.LastOrDefault(i => i.text.Contains(text));
		}
		/// <summary>Clicks the middle of the screen item with that text; false when it is not on screen.</summary>
		public static bool ClickOn(string text)
		{
			ScreenItem item = OnScreen(text);
			if (item == null) return false;
			Click(item.rect.center.x, item.rect.center.y);
			return true;
		}
		public static string ScreenText() { return string.Join("\n", ScreenItems.Select(i => i.ToString()).ToArray()); }

		static partial void ResetGUI() { GUI.ResetState(); ScreenItems = new List<ScreenItem>(); }
		static partial void BeginGUI()
		{
			GUI.drawn = new List<ScreenItem>();
			GUI.controlId = 0;
			var e = new Event { mousePosition = GUI.ScreenMouse, type = EventType.Repaint };
			if (Input.GetMouseButtonDown(0)) e.type = EventType.MouseDown;
			else if (Input.GetMouseButtonUp(0)) e.type = EventType.MouseUp;
			else if (Input.GetMouseButton(0)) e.type = EventType.MouseDrag;
			else
			{
				KeyCode k = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().FirstOrDefault(Input.GetKeyDown);
				if (k != KeyCode.None) { e.type = EventType.KeyDown; e.keyCode = k; }
			}
			Event.current = e;
		}
		static partial void BeforeOnGUI() { GUI.BeginCall(); GUI.controlId = GUI.controlId / 1000 * 1000 + 1000; }
		static partial void EndGUI() { ScreenItems = GUI.drawn; }
	}
}

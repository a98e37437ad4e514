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

	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type;
		public KeyCode keyCode;
		internal Vector2 screenMouse;
		// In the coordinates of the group being drawn, as GUI rects are.
		public Vector2 mousePosition { get { return GUI.ToLocal(screenMouse); } }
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
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter },
			box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter }, textField = new GUIStyle { name = "textfield" };
		public GUIStyle[] customStyles = { new GUIStyle { name = "custom" } };
	}

	// One drawn item of a frame: its kind (box, label, button, texture, textfield, slider), screen
	// rect and text or texture name (<name>; a nameless 1x1 texture shows its colour).
	public class ScreenItem
	{
		public string kind, text;
		public Rect rect;
		internal int depth;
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
		internal static int controlId, focus = -1, hot = -1, callStart;
		internal static List<ScreenItem> drawn = new List<ScreenItem>();

		public static GUISkin skin { get { return skinNow ?? defaultSkin; } set { skinNow = value; } }
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// A script's OnGUI with a lower depth is drawn over those with a higher one.
		public static int depth;

		internal static void ResetState() { focus = hot = -1; drawn.Clear(); defaultSkin = new GUISkin(); }
		// Each OnGUI starts with no group, the identity matrix, the default skin and depth 0.
		internal static void BeginCall() { EndCall(); groups.Clear(); matrix = Matrix4x4.identity; skinNow = null; depth = 0; controlId = controlId / 1000 * 1000 + 1000; }
		internal static void EndCall() { for (; callStart < drawn.Count; callStart++) if (drawn[callStart] != null) drawn[callStart].depth = depth; }

		static Vector2 Offset { get { return groups.Count > 0 ? groups.Peek().offset : Vector2.zero; } }
		internal static Vector2 ToScreen(Vector2 p) { Vector3 s = matrix.MultiplyPoint3x4(new Vector3(p.x + Offset.x, p.y + Offset.y, 0)); return new Vector2(s.x, s.y); }
		internal static Vector2 ToLocal(Vector2 screen) { Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(screen.x, screen.y, 0)); return new Vector2(p.x, p.y) - Offset; }
		// Where a rect of the current group lands on the screen (the bounds of its corners).
		internal static Rect ToScreen(Rect r)
		{
			Vector2[] c = { ToScreen(new Vector2(r.xMin, r.yMin)), ToScreen(new Vector2(r.xMax, r.yMin)), ToScreen(new Vector2(r.xMin, r.yMax)), ToScreen(new Vector2(r.xMax, r.yMax)) };
			return Rect.MinMaxRect(c.Min(p => p.x), c.Min(p => p.y), c.Max(p => p.x), c.Max(p => p.y));
		}
		internal static Vector2 ScreenMouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
		static bool Inside(Rect r)
		{
			if (groups.Count > 0 && !groups.Peek().clip.Contains(ScreenMouse)) return false;
			return r.Contains(ToLocal(ScreenMouse));
		}
		static EventType Type { get { return Event.current != null ? Event.current.type : EventType.Repaint; } }

		internal static void Record(string kind, Rect r, string text) { drawn.Add(new ScreenItem { kind = kind, rect = ToScreen(r), text = text ?? "" }); }
		static string NameOf(Texture t)
		{
			if (!t) return "";
			var t2 = t as Texture2D;
			return "<" + (t.name == "" && t2 != null && t2.width == 1 && t2.height == 1 ? t2.GetPixel(0, 0).ToString() : t.name) + ">";
		}

		public static void Label(Rect r, string text) { Record("label", r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", r, text); }
		public static void Label(Rect r, Texture image) { Record("label", r, NameOf(image)); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Record("label", r, NameOf(image)); }
		public static void Box(Rect r, string text) { Record("box", r, text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", r, text); }
		public static void DrawTexture(Rect r, Texture image) { Record("texture", r, NameOf(image)); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode)
		{
			// ScaleToFit shrinks the picture into the rect keeping its aspect, centred; the other
			// modes cover the whole rect.
			if (image && mode == ScaleMode.ScaleToFit && image.width > 0 && image.height > 0)
			{
				float a = (float)image.width / image.height;
				Vector2 size = a > r.width / r.height ? new Vector2(r.width, r.width / a) : new Vector2(r.height * a, r.height);
				r = new Rect(r.center.x - size.x / 2, r.center.y - size.y / 2, size.x, size.y);
			}
			Record("texture", r, NameOf(image));
		}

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
				Event.current.Use();
				return Inside(r);
			}
			return false;
		}

		// Takes the frame's typed text while it has the keyboard focus (the field clicked last).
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

		// A click on the slider puts its value under the pointer, and it follows while dragged.
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			int id = ++controlId;
			if (Type == EventType.MouseDown && Inside(r)) hot = id;
			if (hot == id && (Type == EventType.MouseDown || Type == EventType.MouseDrag || Type == EventType.MouseUp))
			{
				value = Mathf.Lerp(left, right, Mathf.InverseLerp(r.x, r.xMax, ToLocal(ScreenMouse).x));
				if (Type == EventType.MouseUp) hot = -1;
				Event.current.Use();
			}
			Record("slider", r, value.ToString("0.00", CultureInfo.InvariantCulture));
			return value;
		}

		// Rects inside a group are relative to it, and what lies outside it is clipped.
		public static void BeginGroup(Rect r) { BeginGroup(r, Vector2.zero); }
		static void BeginGroup(Rect r, Vector2 scroll)
		{
			Rect clip = ToScreen(r);
			if (groups.Count > 0)
			{
				Rect o = groups.Peek().clip;
				clip = Rect.MinMaxRect(Mathf.Max(clip.xMin, o.xMin), Mathf.Max(clip.yMin, o.yMin), Mathf.Min(clip.xMax, o.xMax), Mathf.Min(clip.yMax, o.yMax));
				clip.width = Mathf.Max(0, clip.width); clip.height = Mathf.Max(0, clip.height);
			}
			drawn.Add(null);
			groups.Push(new Group { offset = Offset + r.position - scroll, clip = clip });
		}
		public static void EndGroup()
		{
			if (groups.Count == 0) return;
			Rect clip = groups.Pop().clip;
			int start = drawn.LastIndexOf(null);
			for (int i = drawn.Count - 1; i > start; i--)
			{
				Rect r = drawn[i].rect;
				Rect c = Rect.MinMaxRect(Mathf.Max(r.xMin, clip.xMin), Mathf.Max(r.yMin, clip.yMin), Mathf.Min(r.xMax, clip.xMax), Mathf.Min(r.yMax, clip.yMax));
				if (c.width <= 0 || c.height <= 0) drawn.RemoveAt(i); else drawn[i].rect = c;
			}
			drawn.RemoveAt(start);
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { BeginGroup(position, scrollPosition); return scrollPosition; }
		public static void EndScrollView() { EndGroup(); }
	}

	// Automatic layout, as far as the scripts use it: buttons stacked down an area.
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
		// Rotates what follows around a point of the current group, on top of GUI.matrix.
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Matrix4x4 m = GUI.matrix;
			GUI.matrix = Matrix4x4.identity;
			Vector2 p = GUI.ToScreen(pivot);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * m;
		}
	}

	public static partial class Engine
	{
		// The last frame's screen: every drawn GUI item, bottom to top.
		public static List<ScreenItem> ScreenItems = new List<ScreenItem>();
		// The topmost screen item whose text is the given one (or else contains it), or null.
		public static ScreenItem OnScreen(string text)
		{
			return ScreenItems.LastOrDefault(i => i.text == text) ?? ScreenItems.LastOrDefault(i => i.text.Contains(text));
		}
		// Clicks the middle of the screen item with that text; false when it is not on screen.
		public static bool ClickOn(string text)
		{
			ScreenItem item = OnScreen(text);
			if (item == null) return false;
			Click(item.rect.center.x, item.rect.center.y);
			return true;
		}
		public static string ScreenText() { return string.Join("\n", ScreenItems.Select(i => i.ToString()).ToArray()); }

		static partial void ResetGUI() { GUI.ResetState(); ScreenItems = new List<ScreenItem>(); }
		// A frame with a mouse or key event runs OnGUI for the event, then again to repaint (as
		// Unity does), so the screen list shows what the event changed.
		static partial void BeginGUI()
		{
			var e = new Event { screenMouse = GUI.ScreenMouse, type = EventType.Repaint };
			if (Input.GetMouseButtonDown(0)) e.type = EventType.MouseDown;
			else if (Input.GetMouseButtonUp(0)) e.type = EventType.MouseUp;
			else if (Input.GetMouseButton(0) && Input.mouseMoved) e.type = EventType.MouseDrag;
			else
			{
				KeyCode k = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().FirstOrDefault(Input.GetKeyDown);
				if (k != KeyCode.None) { e.type = EventType.KeyDown; e.keyCode = k; }
			}
			inputPass = e.type != EventType.Repaint;
			StartPass(e);
		}
		static bool inputPass;
		static void StartPass(Event e) { Event.current = e; GUI.drawn = new List<ScreenItem>(); GUI.controlId = GUI.callStart = 0; }
		static partial void BeforeOnGUI() { GUI.BeginCall(); }
		static partial void EndGUI()
		{
			GUI.EndCall();
			if (Input.GetMouseButtonUp(0)) GUI.hot = -1;
			if (inputPass)
			{
				StartPass(new Event { screenMouse = GUI.ScreenMouse, type = EventType.Repaint });
				RunOnGUI();
				GUI.EndCall();
			}
			ScreenItems = GUITextureItems().Concat(GUI.drawn.Where(i => i != null).OrderByDescending(i => i.depth)).ToList();
		}
	}
}

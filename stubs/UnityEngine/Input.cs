// Stand-in for the Unity engine (not Unity's code): keyboard and mouse input, fed by the host
// through Engine.KeyDown/KeyUp/Tap/MouseDown/MouseUp/Click/MoveMouse/Type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Holds only a subset of Unity's key codes. The members it does define have the same numeric
	/// values as in Unity.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
		static Vector3 mouse, nextMouse, lastMouse;
		internal static string typed = "", nextTyped = "";

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); queued.Clear();
			mouse = nextMouse = lastMouse = Vector3.zero; typed = nextTyped = "";
		}

		internal static void Queue(KeyCode k, bool press) { queued.Add(new KeyValuePair<KeyCode, bool>(k, press)); }
		internal static void MoveTo(float guiX, float guiY) { nextMouse = new Vector3(guiX, Screen.height - guiY, 0); }

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var e in queued)
				if (e.Value) { if (held.Add(e.Key)) down.Add(e.Key); }
				else if (held.Remove(e.Key)) up.Add(e.Key);
			queued.Clear();
			lastMouse = mouse; mouse = nextMouse;
			typed = nextTyped; nextTyped = "";
		}

		// Key names as scripts write them: "escape", "space", "left shift", "a", "up", "1".
		public static KeyCode Key(string name)
		{
			string n = name.Replace(" ", "").ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
			if (n == "enter") n = "return";
			if (n.EndsWith("ctrl")) n = n.Replace("ctrl", "control");
			KeyCode k;
			// Names are matched against enum member names with spaces removed and case ignored. So
			// "LeftShift" and "leftshift" also work here, where Unity's name table accepts only
			// forms such as "left shift".
			if (Enum.TryParse(n, true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Key(name)); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		public static bool GetButton(string name) { return ButtonKeys(name).Any(GetKey); }
		public static bool GetButtonDown(string name) { return ButtonKeys(name).Any(GetKeyDown); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Vector3 mousePosition { get { return mouse; } }
		internal static bool mouseMoved { get { return mouse != lastMouse; } }
		public static string inputString { get { return typed; } }

		static KeyCode[] ButtonKeys(string name)
		{
			// Only "Jump" and "Fire1" are mapped, to Unity's default keys. Any other name yields
			// no keys and so reads false, whereas Unity throws an ArgumentException for a button
			// that is not set up in the Input Manager.
			switch (name)
			{
				case "Jump": return new[] { KeyCode.Space };
				case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0 };
				default: return new KeyCode[0];
			}
		}

		// The default axes, without smoothing: keys give -1, 0 or 1; the mouse gives its movement.
		public static float GetAxis(string name)
		{
			switch (name)
			{
				case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
				case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
				case "Mouse X": return (mouse.x - lastMouse.x) * 0.1f;
				case "Mouse Y": return (mouse.y - lastMouse.y) * 0.1f;
				default: throw new ArgumentException("Input Axis " + name + " is not setup.");
			}
		}
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1 : 0; }
	}

	public static partial class Engine
	{
		public static void KeyDown(string key) { Input.Queue(Input.Key(key), true); }
		public static void KeyUp(string key) { Input.Queue(Input.Key(key), false); }
		/// <summary>Presses a key for one frame.</summary>
		public static void Tap(string key) { KeyDown(key); Frame(); KeyUp(key); Frame(); }
		/// <summary>Moves the pointer to GUI coordinates (pixels from the top left).</summary>
		public static void MoveMouse(float x, float y) { Input.MoveTo(x, y); }
		public static void MouseDown(float x, float y) { Input.MoveTo(x, y); Input.Queue(KeyCode.Mouse0, true); }
		public static void MouseUp(float x, float y) { Input.MoveTo(x, y); Input.Queue(KeyCode.Mouse0, false); }
		/// <summary>Presses the left button at a GUI point for one frame and releases it the next.</summary>
		public static void Click(float x, float y) { MouseDown(x, y); Frame(); MouseUp(x, y); Frame(); }
		/// <summary>Text typed during the next frame, for the focused text field.</summary>
		public static void Type(string text) { Input.nextTyped += text; }
	}
}

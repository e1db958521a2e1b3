// Stand-in for the Unity engine (UnityEngine): input state that the host sets each frame, with edge detection per frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		Space,
		Keypad0,
		F10
	}

	public sealed class Input
	{
		public static List<string> joystickNames = new List<string>();

		static Vector3 mouse;
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, bool> keys = new Dictionary<string, bool>();
		static Dictionary<string, bool> keysBefore = new Dictionary<string, bool>();
		static Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static Dictionary<string, bool> buttonsBefore = new Dictionary<string, bool>();
		static Dictionary<int, bool> mouseButtons = new Dictionary<int, bool>();
		static Dictionary<int, bool> mouseButtonsBefore = new Dictionary<int, bool>();

		public static Vector3 mousePosition { get { return mouse; } }

		public static void SetMousePosition(Vector3 position) { mouse = position; }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetButton(string name, bool down) { buttons[name] = down; }
		public static void SetKey(string name, bool down) { keys[name.ToLowerInvariant()] = down; }
		public static void SetMouseButton(int button, bool down) { mouseButtons[button] = down; }

		// called by the engine at the end of each frame
		internal static void EndFrame()
		{
			keysBefore = new Dictionary<string, bool>(keys);
			buttonsBefore = new Dictionary<string, bool>(buttons);
			mouseButtonsBefore = new Dictionary<int, bool>(mouseButtons);
		}

		/// <summary>
		/// An unset axis reads 0; Unity throws for an axis that the Input Manager lacks.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return Down(buttons, buttonsBefore, buttonName);
		}

		/// <summary>
		/// An unset button reads false; Unity throws for a button that the Input Manager lacks.
		/// </summary>
		public static bool GetButton(string buttonName)
		{
			bool d;
			buttons.TryGetValue(buttonName, out d);
			return d;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return Down(buttonsBefore, buttons, buttonName);
		}

		/// <summary>
		/// Unknown key names read false; Unity throws an ArgumentException for them.
		/// </summary>
		public static bool GetKeyDown(string name)
		{
			return Down(keys, keysBefore, name.ToLowerInvariant());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKeyDown(KeyName(key));
		}

		public static bool GetMouseButton(int button)
		{
			bool d;
			mouseButtons.TryGetValue(button, out d);
			return d;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Down(mouseButtons, mouseButtonsBefore, button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return Down(mouseButtonsBefore, mouseButtons, button);
		}

		public static string[] GetJoystickNames()
		{
			return joystickNames.ToArray();
		}

		static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Escape: return "escape";
				case KeyCode.Space: return "space";
				case KeyCode.Keypad0: return "[0]";
				default: return "f10";
			}
		}

		// true when the key is set in now and not in before
		static bool Down<T>(Dictionary<T, bool> now, Dictionary<T, bool> before, T key)
		{
			bool a, b;
			now.TryGetValue(key, out a);
			before.TryGetValue(key, out b);
			return a && !b;
		}
	}
}

// Stand-in for the Sixense (Razer Hydra) Unity plugin: the device and its two controllers, whose state the host sets.
// Put one SixenseInput in the scene: its LateUpdate ends the frame for button edges (GetButtonDown/Up).
using UnityEngine;

public class SixenseInput : MonoBehaviour {
	public class Controller {
		public float Trigger { get; private set; }
		public float JoystickX { get; private set; }
		public float JoystickY { get; private set; }
		public Vector3 Position { get; private set; }
		public Quaternion Rotation { get; private set; }

		bool[] buttons = new bool[4];
		bool[] prevButtons = new bool[4];

		public Controller() { Rotation = Quaternion.identity; }

		public bool GetButton(SixenseButtons button) { return buttons[(int)button]; }
		public bool GetButtonDown(SixenseButtons button) { return buttons[(int)button] && !prevButtons[(int)button]; }
		public bool GetButtonUp(SixenseButtons button) { return !buttons[(int)button] && prevButtons[(int)button]; }

		public void SetTrigger(float value) { Trigger = value; }
		public void SetJoystick(float x, float y) { JoystickX = x; JoystickY = y; }
		public void SetButton(SixenseButtons button, bool down) { buttons[(int)button] = down; }
		public void SetPose(Vector3 position, Quaternion rotation) { Position = position; Rotation = rotation; }

		internal void EndFrame() { buttons.CopyTo(prevButtons, 0); }
	}

	static Controller left, right;

	// Plugs the device in: makes both controllers and lists "Razer Hydra" among the joysticks.
	public static void Connect() {
		if (left != null) return;
		left = new Controller();
		right = new Controller();
		Input.joystickNames.Add("Razer Hydra");
	}

	// Null until the device is connected.
	public static Controller GetController(SixenseHands hand) {
		return hand == SixenseHands.LEFT ? left : right;
	}

	void LateUpdate() {
		if (left == null) return;
		left.EndFrame();
		right.EndFrame();
	}
}

using UnityEngine;

public class VRMT_GamepadInput : VRMT_HardwareInput {

    public const string GamepadA = "Gamepad A";
    public const string GamepadB = "Gamepad B";
    public const string GamepadX = "Gamepad X";
    public const string GamepadY = "Gamepad Y";

    private static VRMT_GamepadComponents gamepadComponents;
	private static VRMT_Interface assumedInterface;

	private static bool gamepadActive;

	/// <summary>
	/// Without a floating interface this component is removed before anything is assigned.
	/// </summary>
	void Awake() {
		if (!VRMT_FloatingInterface.me) {
			Debug.LogWarning ("No floating interface for GamepadInput, aborting gamepad!");
			Destroy (this);
			return;
		}

		assumedInterface = VRMT_FloatingInterface.me;

		gamepadComponents = new VRMT_GamepadComponents () {
			_interface = assumedInterface
		};
	}

	/// <summary>
	/// Drives the selected tool from the A button the way the mouse drives it: down, held, up, and
	/// the display when idle.
	/// </summary>
	void Update() {
		if (!VRMT_GameController.gamepadConnected) { return; }

		if (Input.GetButtonDown(GamepadA)) {
			assumedInterface.SelectedTool.DoToolDown_Gamepad(gamepadComponents);
		} else if (Input.GetButton(GamepadA)) {
			assumedInterface.SelectedTool.DoTool_Gamepad(gamepadComponents);
		} else if (Input.GetButtonUp(GamepadA)) {
			assumedInterface.SelectedTool.DoToolUp();
		} else {
			assumedInterface.SelectedTool.DoToolDisplay_Gamepad(gamepadComponents);
		}
	}
}

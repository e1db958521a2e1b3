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
	/// Without a floating interface this component is removed, yet the assignments below still run
	/// on the missing interface.
	/// </summary>
	void Awake() {
		if (!VRMT_FloatingInterface.me) {
			Debug.LogWarning ("No floating interface for GamepadInput, aborting gamepad!");
			Destroy (this);
		}

		assumedInterface = VRMT_FloatingInterface.me;

		gamepadComponents = new VRMT_GamepadComponents () {
			_interface = assumedInterface
		};
	}

	void Update() {
	}
}

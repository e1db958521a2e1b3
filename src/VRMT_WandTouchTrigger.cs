/*
 * A Hydra wand trigger that presses the buttons it touches only while button ONE is held.
 */
using UnityEngine;

public class VRMT_WandTouchTrigger : VRMT_TouchTrigger
{
	public bool rightHand;
	public override bool ToolSettingsStack { get { return false; } }

	void Awake () {
		if (rightHand) {
			// Only the right wand registers its transform as the hotspot.
			VRMT_HydraInput.SetRightHotspot(transform);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		var button = other.GetComponent<VRMT_ButtonElement> ();
		if (!button){ return; }

		// GetButton checks that the button is held, not just pressed this frame.
		if (VRMT_GameController.HydraConnectedAndInitialized && VRMT_HydraInput.rightHandController.GetButton(SixenseButtons.ONE)) {
			button.touchedBy = this;
			VRMT_ButtonHandler.HandleButton (button, State.On);
		}
	}
}

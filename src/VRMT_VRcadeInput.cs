/*
 * Finds two Sixense hands among child components and drives each wrist interface's selected tool
 * with the VRcade variants of the down and held calls. It shares the up and wand display calls
 * with the Hydra input. Hand searching repeats while either controller is null, and tool and
 * button handling runs only while the game controller reports the Hydra connected and initialized.
 * The Hotspot is looked up directly under each hand. There is no Init step and no button poke. The
 * same START, TWO and bumper actions apply.
 */
using UnityEngine;

public class VRMT_VRcadeInput : VRMT_HardwareInput {
	public static SixenseInput.Controller leftHandController;
	public static SixenseInput.Controller rightHandController;
	public static Transform leftHandTrans;
	public static Transform rightHandTrans;

	private VRMT_ButtonElement currentlyPokingButton;

   
	private VRMT_VRcadeHandComponents rightComponents;
	private VRMT_VRcadeHandComponents leftComponents;

	private float prevRightTrigger;
    private static float leftTriggerPrev;
    private static float rightTriggerPrev;
	private float prevLeftTrigger;

    private static SixenseHand[] hydraHands;

	public float pointerRaycastDistance = 1.0f;

	void Awake() {
		FindHands();
	}

    void Update() {
		// Keeps searching each frame until both sides are found.
		if (rightHandController == null || leftHandController == null) {
            
			FindHands ();
		}

		// Requires the same connection flag as the Hydra input.
		if (VRMT_GameController.HydraConnectedAndInitialized) {
			HandleToolInput ();
			HandleOtherInput ();
		}
    }

	void FindHands() {
		hydraHands = GetComponentsInChildren<SixenseHand>();
		
		foreach (SixenseHand hand in hydraHands) {
			if (hand.m_hand == SixenseHands.LEFT) {
				leftHandTrans = hand.transform;
				leftHandController = hand.m_controller;
				// These components carry no controller; the Hotspot is a direct child of the hand.
				leftComponents = new VRMT_VRcadeHandComponents() {
					_interface = VRMT_WristInterface.leftWristInterface,
					handTrans = leftHandTrans,
					hotSpotTrans = leftHandTrans.FindChild("Hotspot")
				};
			} else if (hand.m_hand == SixenseHands.RIGHT) {
				rightHandTrans = hand.transform;
				rightHandController = hand.m_controller;
				rightComponents = new VRMT_VRcadeHandComponents() {
					_interface = VRMT_WristInterface.rightWristInterface,
					handTrans = rightHandTrans,
					hotSpotTrans = rightHandTrans.FindChild("Hotspot")
				};
			}
		}
	}

	private void HandleToolInput() {

		// Note: The right hand tool is the secondary, which the passive hand does when
		// only dealing with one hand
		if (rightHandController.Trigger != 0 && VRMT_WristInterface.rightWristInterface) {
			if (VRMT_WristInterface.rightWristInterface.SelectedTool != null) {
				if (prevRightTrigger == 0f) {
					VRMT_WristInterface.rightWristInterface.SelectedTool.DoToolDown_VRcade(rightComponents);
				} else {
					VRMT_WristInterface.rightWristInterface.SelectedTool.DoTool_VRcade(rightComponents);
				}
			}

            // Keeping the real non-zero value makes the next frame take the held branch.
            prevRightTrigger = rightHandController.Trigger;
		} else if (VRMT_WristInterface.rightWristInterface) {
			if (prevRightTrigger != 0f)
				if (VRMT_WristInterface.rightWristInterface.SelectedTool != null)
					VRMT_WristInterface.rightWristInterface.SelectedTool.DoToolUp();
				
			prevRightTrigger = 0f;

			if (VRMT_WristInterface.rightWristInterface.SelectedTool != null)
				VRMT_WristInterface.rightWristInterface.SelectedTool.DoToolDisplay_Wand(rightComponents);
		}

		// The left hand has no interface check, unlike the right.
		if (leftHandController.Trigger != 0) {
			if (VRMT_WristInterface.leftWristInterface.SelectedTool != null) {
				if (prevLeftTrigger == 0f) {
					VRMT_WristInterface.leftWristInterface.SelectedTool.DoToolDown_VRcade (leftComponents);
				} else {
					VRMT_WristInterface.leftWristInterface.SelectedTool.DoTool_VRcade (leftComponents);
				}
			}

            prevLeftTrigger = leftHandController.Trigger;
		} else {
			if (prevLeftTrigger != 0f)
				if (VRMT_WristInterface.leftWristInterface.SelectedTool != null)
					VRMT_WristInterface.leftWristInterface.SelectedTool.DoToolUp ();
				
			prevLeftTrigger = 0f;

			if (VRMT_WristInterface.leftWristInterface.SelectedTool != null)
				VRMT_WristInterface.leftWristInterface.SelectedTool.DoToolDisplay_Wand (leftComponents);
		}
	}

	/// <summary>
	/// START on either hand recalibrates, TWO on the right toggles walking and flying, and the
	/// bumper pauses only when the flag is set.
	/// </summary>
	private void HandleOtherInput() {
		if (GetButtonDownOnAnyHydra(SixenseButtons.START)) {
			VRMT_Player.Recalibrate ();
		}

		if (rightHandController.GetButtonDown (SixenseButtons.TWO)) {
			VRMT_Player.ToggleWalkAndFly ();
		}

		if (VRMT_GameController.me.breakOnRightBumper && rightHandController.GetButtonDown(SixenseButtons.BUMPER)) {
			Debug.Break ();
		}
	}

	/// <summary>
	/// Checks the right hand first and skips null controllers; returns false when neither pressed
	/// the button this frame.
	/// </summary>
	private bool GetButtonDownOnAnyHydra(SixenseButtons button) {
		if (rightHandController != null && rightHandController.GetButtonDown (button))
			return true;
		if (leftHandController != null && leftHandController.GetButtonDown (button))
			return true;
		return false;
	}
}

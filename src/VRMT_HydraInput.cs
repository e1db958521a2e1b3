/*
 * Reads two Sixense hand controllers from child SixenseHand components and turns each trigger into
 * tool calls on that hand's wrist interface: down on the first pressed frame, held after that, up
 * on release, and display while idle. Other buttons recalibrate the player, toggle walk and fly,
 * or pause the editor. Hands are searched in Awake and again in every frame where either
 * controller is still null. Tool and button handling runs only while VRMT_GameController reports
 * the Hydra connected and initialized. The first such frame with both hands present runs Init. The
 * static controllers and transforms are public, so other input classes can read them.
 */
using UnityEngine;

public class VRMT_HydraInput : VRMT_HardwareInput {
	/// <summary>
	/// Filled by FindHands; while either side is null, Update searches the children again every
	/// frame.
	/// </summary>
	public static SixenseInput.Controller leftHandController;
	public static SixenseInput.Controller rightHandController;
	public static Transform leftHandTrans;
	public static Transform rightHandTrans;

	/// <summary>
	/// Set in Awake; SetRightHotspot writes through it, so an instance must have woken first.
	/// </summary>
	private static VRMT_HydraInput me;

	private VRMT_ButtonElement currentlyPokingButton;


	private VRMT_SixenseHandComponents rightComponents;
	private VRMT_SixenseHandComponents leftComponents;

	/// <summary>
	/// Trigger value from the previous handled frame. Zero means released, so a change from zero to
	/// non-zero marks a press and a change back marks a release.
	/// </summary>
	private float prevRightTrigger;
    private static float leftTriggerPrev;
    private static float rightTriggerPrev;
	private float prevLeftTrigger;

    private static SixenseHand[] hydraHands;
    /// <summary>
    /// Static, so once Init succeeds it is not repeated by any later instance.
    /// </summary>
    private static bool doneInit = false;

	public float pointerRaycastDistance = 1.0f;

	void Awake() {
		me = this;
        FindHands();

	}

    void Update() {
		// The hands may not be found in Awake, so the search repeats until both sides are set.
		if (rightHandController == null || leftHandController == null) {
            
			FindHands ();
		}

		if (VRMT_GameController.HydraConnectedAndInitialized) {
            // Init only finishes once both hand transforms exist, so it is retried on each
            // connected frame until then.
            if (!doneInit) Init();
			HandleToolInput ();
			HandleOtherInput ();
		}
    }

    private static void Init() {
        // Shows each hand's first child, the same child FindHands searches for "Hotspot", then
        // hides the floating interface.
        if (leftHandTrans && rightHandTrans) {
            
            leftHandTrans.GetChild(0).gameObject.SetActive(true);
            rightHandTrans.GetChild(0).gameObject.SetActive(true);
            doneInit = true;
            VRMT_FloatingInterface.me.gameObject.SetActive(false);
        }
    }

	void FindHands() {
		// Without includeInactive, only active SixenseHand components are returned; a later hand
		// of the same side overwrites an earlier one.
		hydraHands = GetComponentsInChildren<SixenseHand>();
		
		foreach (SixenseHand go in hydraHands) {
			if (go.m_hand == SixenseHands.LEFT) {
				leftHandTrans = go.transform;
				leftHandController = go.m_controller;
				// Captures the wrist interface and controller as they are now; the components are
				// rebuilt only when FindHands runs again.
				leftComponents = new VRMT_SixenseHandComponents() {
					_interface = VRMT_WristInterface.leftWristInterface,
					handController = leftHandController,
					handTrans = leftHandTrans,
					hotSpotTrans = leftHandTrans.GetChild(0).FindChild("Hotspot")
				};
			} else if (go.m_hand == SixenseHands.RIGHT) {
				rightHandTrans = go.transform;
				rightHandController = go.m_controller;
				rightComponents = new VRMT_SixenseHandComponents() {
					_interface = VRMT_WristInterface.rightWristInterface,
					handController = rightHandController,
					handTrans = rightHandTrans,
					hotSpotTrans = rightHandTrans.GetChild(0).FindChild("Hotspot")
				};
			}
		}
	}

    /// <summary>
    /// Replaces the transform that the right hand's poke check and its tool rotation read.
    /// </summary>
    public static void SetRightHotspot(Transform hotspot) {
        me.rightComponents.hotSpotTrans = hotspot;
    }

	/// <summary>
	/// Trigger sequence 0, 0.3, 0.8, 0 gives down, held, then up followed by display in the same
	/// frame.
	/// </summary>
	private void HandleToolInput() {

		// Note: The right hand tool is the secondary, which the passive hand does when
		// only dealing with one hand
		if (rightHandController.Trigger != 0 && VRMT_WristInterface.rightWristInterface) {
			if (VRMT_WristInterface.rightWristInterface.SelectedTool != null) {
				if (prevRightTrigger == 0f) {
					VRMT_WristInterface.rightWristInterface.SelectedTool.DoToolDown_Sixense(rightComponents);
				} else {
					VRMT_WristInterface.rightWristInterface.SelectedTool.DoTool_Sixense(rightComponents);
				}
			}

            // Storing the actual non-zero value makes the next pressed frame take the held call.
            prevRightTrigger = rightHandController.Trigger;
		} else if (VRMT_WristInterface.rightWristInterface) {
			// The up call fires once, on the first released frame only, because prevRightTrigger
			// is zeroed right after.
			if (prevRightTrigger != 0f)
				if (VRMT_WristInterface.rightWristInterface.SelectedTool != null)
					VRMT_WristInterface.rightWristInterface.SelectedTool.DoToolUp();
				
			prevRightTrigger = 0f;

			// Display runs on every released frame, including the frame of the release itself.
			if (VRMT_WristInterface.rightWristInterface.SelectedTool != null)
				VRMT_WristInterface.rightWristInterface.SelectedTool.DoToolDisplay_Wand(rightComponents);
		}

		// The left hand follows the same down, held, up and display rules as the right.
		if (leftHandController.Trigger != 0) {
			if (VRMT_WristInterface.leftWristInterface.SelectedTool != null) {
				if (prevLeftTrigger == 0f) {
					VRMT_WristInterface.leftWristInterface.SelectedTool.DoToolDown_Sixense (leftComponents);
				} else {
					VRMT_WristInterface.leftWristInterface.SelectedTool.DoTool_Sixense (leftComponents);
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

		// A fresh press of button ONE pokes the GUI button that the right hotspot has pushed into.
		if (rightHandController.GetButtonDown(SixenseButtons.ONE)) { // down arrow
            var t = rightComponents.hotSpotTrans;
            if (!t) {
                Debug.LogError("no hotspot");
                // Return is safe here because nothing else in the method follows this step.
                return;
            }

            // press only when the hotspot isn't already inside a button; cast from behind it to find one
            if (!Physics.Raycast(t.position, t.forward, 2, (int)VRMT_Layers.vrGUIMask)
                && Physics.Raycast(t.position - t.forward * 2, t.forward, out hit, 2, (int)VRMT_Layers.vrGUIMask)) {
                // The hit comes from the back cast, so it is a GUI collider lying between 2 units
                // behind the hotspot and the hotspot itself. For example, a button face 0.5 behind
                // the hotspot is hit at distance 1.5.
                VRMT_ButtonElement be = hit.collider.GetComponent<VRMT_ButtonElement>();
                if (be) {
                    VRMT_ButtonHandler.HandleButton(be, State.On);
                }
            }
		}
	}

	/// <summary>
	/// START on either hand recalibrates, TWO on the right toggles walking and flying, and the
	/// right bumper pauses the editor only when the game controller's flag allows it.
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
	/// Checks the right hand first and skips any null controller; returns false when neither hand
	/// pressed the button this frame.
	/// </summary>
	private bool GetButtonDownOnAnyHydra(SixenseButtons button) {
		if (rightHandController != null && rightHandController.GetButtonDown (button))
			return true;
		if (leftHandController != null && leftHandController.GetButtonDown (button))
			return true;
		return false;
	}
}

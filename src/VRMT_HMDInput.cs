using UnityEngine;

public class VRMT_HMDInput : VRMT_HardwareInput {
    public static Transform trans;

    /// <summary>
    /// Static so gamepad components can read head pose without holding a reference.
    /// </summary>
    void Start() {
        trans = this.transform;
    }

	void Update () {
		HandleHMDInput ();
	}

	/// <summary>
	/// Gaze hovers a button; a click counts in any frame the gaze rests on it.
	/// </summary>
	private void HandleHMDInput() {
		// check if we're pointing at a button to hover over it
		if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, 50, (int)VRMT_Layers.vrGUIMask)) {
			VRMT_ButtonElement be = hit.collider.GetComponent<VRMT_ButtonElement>();
			if (be) {
				// Switching buttons clears the old hover first, so only one button is hovered at a
				// time.
				if (this.lastButton == null || be != this.lastButton) {
					if (lastButton != null) {
						// if we're hovered over an old one, stop hovering so we can hover over this one
						lastButton.SetHovered (false);
					}

					lastButton = be;

					// hover over the new one
					be.SetHovered (true);
				}

					// The HMD can still use the Sixense wands!

					SixenseInput.Controller c = be.handController == VRMT_HydraInput.leftHandController ?
						VRMT_HydraInput.rightHandController : VRMT_HydraInput.leftHandController;

					if (c != null) {
						if (c == VRMT_HydraInput.rightHandController && c.GetButtonDown (SixenseButtons.ONE)) { // down arrow
							VRMT_ButtonHandler.HandleButton (be, State.On);
						} else if (c == VRMT_HydraInput.leftHandController && c.GetButtonDown (SixenseButtons.TWO)) {
							VRMT_ButtonHandler.HandleButton (be, State.On);
						}
					}

					if (Input.GetButtonDown ("Fire1")) { // This also lumps in "Gamepad A" which is the A button; right now, can be used as what the "click" does
                        VRMT_ButtonHandler.HandleButton(be, State.On);
					}
			}
		} else if (this.lastButton != null) { // not hovering any button anymore
			lastButton.SetHovered (false);
			lastButton = null;
		}
	}
}

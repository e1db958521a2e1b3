/*
 * Publishes the scene's Leap hand controller statically, holds the chosen Leap interaction method,
 * and recalibrates the player when Space is pressed.
 */
using UnityEngine;
using System;

public class VRMT_LeapInput : VRMT_HardwareInput {
    public static HandController HandController;

    [SerializeField]
    private HandController handController;

    public static LeapDoMethod leapDoMethod = LeapDoMethod.Poke;

    void Awake () {
        if (!handController) {
            Debug.LogError("Must set Leap hand controller!", this);
            // Returning leaves the static HandController unchanged.
            return;
        }

        VRMT_LeapInput.HandController = this.handController;
    }

    void Start() {
        VRMT_UIController.UpdateLeapDoMethod();
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            VRMT_Player.Recalibrate();
        }
    }

    /// <summary>
    /// The button's parameters hold the method's integer value, and the enum cast does not check
    /// that the number names a member. A value that cannot convert is logged and leaves the method
    /// as it was.
    /// </summary>
    public static void SetLeapDoMethod(VRMT_ButtonElement button) {
        int newMethodInt;
        try {
            newMethodInt = Convert.ToInt32(button.parameters);
        } catch (Exception e) {
            Debug.LogError("In changing Leap do method, failed to convert button param: " + e);
            return;
        }
        
        VRMT_LeapInput.leapDoMethod = (LeapDoMethod)newMethodInt;

        VRMT_UIController.UpdateLeapDoMethod();
    }
}

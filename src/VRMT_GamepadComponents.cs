/*
 * Aims gamepad tools from the position and facing of the transform that VRMT_HMDInput stores.
 */
using UnityEngine;

public class VRMT_GamepadComponents : VRMT_InputComponents {
    public override Vector3 Position {
        get { return VRMT_HMDInput.trans.position; }
    }

    public override Vector3 Forward {
        get { return VRMT_HMDInput.trans.forward; }
    }
}

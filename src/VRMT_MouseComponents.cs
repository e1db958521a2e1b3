/*
 * Aims mouse tools from the main camera's position toward the crosshair.
 */
using UnityEngine;

public class VRMT_MouseComponents : VRMT_InputComponents {
    public override Vector3 Position { get { return VRMT_KeyboardMouseInput.CameraPosition; } }
    public override Vector3 Forward { get { return VRMT_KeyboardMouseInput.Forward; } }
}

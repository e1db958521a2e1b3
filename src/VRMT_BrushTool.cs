/*
 * Paints by spawning the selected prop at the hand each time the hand has moved far enough from
 * the last blob. Pressure scales both each blob's size and the spacing between blobs, and a sound
 * plays with each one. Release forgets the last position, so the next stroke starts with a blob at
 * once.
 */
using UnityEngine;

public class VRMT_BrushTool : VRMT_Tool {

    [SerializeField] float distanceBetweenBlobs;
    [SerializeField] float scaleMultiplier = 0.5f;
    Vector3? lastBlobPosition;

    void DoTool_Core(VRMT_InputComponents components, float pressure) {
        if (!components.Valid) { DoToolUp(); return; }

        // The spacing shrinks with pressure. With distanceBetweenBlobs 0.2 and pressure 0.5, a new
        // blob appears once the hand is more than 0.1 from the last one.
        if (!lastBlobPosition.HasValue || (components.Position - lastBlobPosition.Value).magnitude > distanceBetweenBlobs * pressure) {
            lastBlobPosition = components.Position;
            Transform newProp = VRMT_GameController.CreateEntity(components._interface.selectedPropIdx, lastBlobPosition.Value, components.Rotation);
            // Scale is |pressure × scaleMultiplier|. A half-pulled trigger with the default 0.5
            // gives blobs a quarter of unit size.
            newProp.localScale = Vector3.one * Mathf.Abs(pressure * scaleMultiplier);

            // The low-pressure clip grows louder as pressure falls, at (1 − pressure) of its base
            // volume. The high-pressure clip always plays, scaled by pressure.
            if (pressure < 1) {
                AudioSource.PlayClipAtPoint(VRMT_AudioController.paintbrushLowPressureClip, lastBlobPosition.Value, (1 - pressure) * VRMT_AudioController.paintbrushLowPressureVolume);
            }
            AudioSource.PlayClipAtPoint(VRMT_AudioController.paintbrushHighPressureClip, lastBlobPosition.Value, pressure * VRMT_AudioController.paintbrushHighPressureVolume);
        }
    }

    public override void DoTool_Sixense(VRMT_SixenseHandComponents sixenseComponents) {
        base.DoTool_Sixense(sixenseComponents);

        // The trigger's absolute value is used as pressure.
        DoTool_Core(sixenseComponents, Mathf.Abs(sixenseComponents.handController.Trigger));
    }

    public override void DoTool_VRcade(VRMT_VRcadeHandComponents vrcadeComponents) {
        base.DoTool_VRcade(vrcadeComponents);

        // VRcade components carry no controller, so a fixed pressure is used as for optical input.
        DoTool_Core(vrcadeComponents, .1f);
    }

    public override void DoTool_Optical(VRMT_LeapComponents leapComponents) {
        base.DoTool_Optical(leapComponents);

        // Optical input has no pressure reading, so a light fixed 0.1 is used.
        DoTool_Core(leapComponents, .1f);
    }

    public override void DoToolUp() {
        base.DoToolUp();

        lastBlobPosition = null;
    }
}

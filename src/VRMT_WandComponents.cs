/*
 * Pose of a tracked hand: position and forward come from the hand transform, and rotation from the
 * hotspot transform.
 */
using UnityEngine;

public class VRMT_WandComponents : VRMT_InputComponents {
    public Transform hotSpotTrans;
    public Transform handTrans;

    public override Vector3 Position { get { return handTrans.position; } }
    public override Vector3 Forward { get { return handTrans.forward; } }
    public override Quaternion Rotation { get { return hotSpotTrans.rotation; } }
}

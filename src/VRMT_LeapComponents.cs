/*
 * Uses a Leap hand's palm as the tool pose: position, normalized palm normal as forward, and palm
 * rotation. Valid only while a hand model is set.
 */
using UnityEngine;

public class VRMT_LeapComponents : VRMT_InputComponents {
    public HandModel leapHand;
    public override bool Valid { get { return leapHand != null; } }
    public override Vector3 Position { get { return leapHand.GetPalmPosition(); } }
    public override Vector3 Forward { get { return leapHand.GetPalmNormal().normalized; } }
    public override Quaternion Rotation { get { return leapHand.GetPalmRotation(); } }
}

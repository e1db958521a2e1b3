// Stand-in for the Leap Motion Unity assets: the base of a hand model that a HandController drives from a Leap.Hand.
using UnityEngine;

public abstract class HandModel : MonoBehaviour {
	protected Leap.Hand hand_;
	protected HandController controller_;

	internal void SetLeapHand(Leap.Hand hand) { hand_ = hand; }
	internal void SetController(HandController controller) { controller_ = controller; }

	// World space: the hand's palm data is relative to the controller's transform.
	public Vector3 GetPalmPosition() {
		Transform c = controller_.transform;
		return c.position + c.rotation * hand_.PalmPosition;
	}

	public Vector3 GetPalmNormal() { return controller_.transform.rotation * hand_.PalmNormal; }

	public Quaternion GetPalmRotation() { return controller_.transform.rotation * hand_.PalmRotation; }

	public abstract void InitHand();
	public abstract void UpdateHand();
}

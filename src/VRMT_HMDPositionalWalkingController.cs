using UnityEngine;

public class VRMT_HMDPositionalWalkingController : MonoBehaviour {

	[SerializeField] Transform dirXForm;

	static Vector3 poseCenter;
	static Quaternion poseOrientationCenter;

	Vector3 moveDirection;
	float rotAmt;

	[SerializeField] float speed = 5f;
	[SerializeField] float noMoveRange = 0.6f;
	[SerializeField] float rotationSpeed = 1f;
	[SerializeField] float noRotationRange = 0.1f;
	[SerializeField] float forwardCollisionCheckDistance = 1f;

	/// <summary>
	/// Stores the head pose as the neutral lean point.
	/// </summary>
	static void OnRecenteredPose () {
		OVRPose headPose = OVRManager.display.GetHeadPose(0d);
		poseCenter = headPose.position;
		poseOrientationCenter = headPose.orientation;
	}

	void Awake () {
		OVRManager.display.RecenteredPose += OnRecenteredPose;
	}

	void OnEnable () {
		VRMT_Player.ovrPlayerController.enabled = true;
		VRMT_Player.characterController.enabled = true;
	}

	void Update () {
		OVRPose headPose = OVRManager.display.GetHeadPose(0d);
		// Lean offset from the recentred pose times speed; with speed 5, a 0.13 lean gives a
		// magnitude above the 0.6 dead zone.
		moveDirection = (headPose.position - poseCenter) * speed;

		// move only when leaning far enough and nothing is in the way
		if (moveDirection.magnitude > noMoveRange && !Physics.Raycast(transform.position, moveDirection, forwardCollisionCheckDistance, VRMT_Layers.EntityMask)) {
			// The small upward nudge, 0.1 a second, keeps the character from catching on the ground.
			transform.position += (moveDirection + Vector3.up * 0.1f) * Time.deltaTime;
		}
	}
}

/*
 * Walks the player with the left Hydra stick along the player's own forward and right. A step is
 * skipped when a raycast against collidesWith hits within forwardCollisionCheckDistance. The right
 * stick X adds to the shared VRMT_Player.rotationAmount, and without VR it also rotates the player
 * directly. Awake looks for "Pitch Axis/ForwardDirection" and falls back to its own transform.
 */
using UnityEngine;

public class VRMT_HydraWalkingController : MonoBehaviour {

	[SerializeField] Transform dirXForm;
	[SerializeField] LayerMask collidesWith;

	Vector3 moveDirection;

	[SerializeField] float speed = 2.3f;
	[SerializeField] float rotationSpeed = 0.8f;
	[SerializeField] float forwardCollisionCheckDistance = 1f;

	void Awake () {
		if (!dirXForm) {
			var pitchAxis = transform.FindChild("Pitch Axis");
			if (pitchAxis) {
				dirXForm = pitchAxis.FindChild("ForwardDirection");
			}

			if (!dirXForm) {
				Debug.LogWarning("Couldn't find ForwardDirection! This script should be on the Player root, next to OVRPlayerController, which has a 'ForwardDirection' child. For now, setting forward to transform.");
				dirXForm = transform;
			}
		}
	}

	void Update () {
		if (!VRMT_GameController.HydraConnectedAndInitialized) {
			return;
		}

		var leftHand = VRMT_HydraInput.leftHandController;
		var rightHand = VRMT_HydraInput.rightHandController;

		moveDirection = transform.forward * leftHand.JoystickY * speed + transform.right * leftHand.JoystickX * speed;

		// The ray follows the movement direction and speed, so any layer in collidesWith that lies
		// ahead blocks the whole step.
		if (!Physics.Raycast(transform.position, moveDirection, forwardCollisionCheckDistance, collidesWith)) {
			transform.position += moveDirection * Time.deltaTime;
		}

		// This is added every frame and is not scaled by deltaTime.
		VRMT_Player.rotationAmount += rightHand.JoystickX * rotationSpeed;

		// without a headset, turn the player directly
		if (!VRMT_GameController.VrActive) {
			VRMT_Player.playerTransform.Rotate(Vector3.up * rightHand.JoystickX * rotationSpeed);
		}
	}
}

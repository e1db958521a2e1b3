/*
 * Moves the player in free flight with the two Hydra controllers. While enabled, it turns off the
 * player's CharacterController and OVRPlayerController and moves the transform directly. Holding
 * the right bumper steers yaw and pitch by how far the controller has tilted since the press;
 * otherwise the right joystick X yaws the player. The left stick strafes and moves along the pitch
 * axis's forward, and the right stick Y climbs.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(OVRPlayerController))]
public class VRMT_FlyingControls : MonoBehaviour {

	[SerializeField] Transform pitchAxis;
	/// <summary>
	/// A static copy of the first enabled instance's axis, so that ResetPitch can be called without
	/// an instance; it stays null until OnEnable runs, and ResetPitch allows for that.
	/// </summary>
	static Transform PitchAxis;

	Quaternion startingRot;
	bool pitching;

	SixenseInput.Controller leftHandController;
	SixenseInput.Controller rightHandController;

	CharacterController character;
	OVRPlayerController ovrPlayer;

	Vector3 movement;

	[SerializeField] Vector3 moveSpeed = new Vector3(1f, 1f, 1f);
	[SerializeField] Vector2 rotationSpeed = new Vector2(2f, 2f);
	[SerializeField] Vector2 maxRotationAngle = new Vector2(45f, 45f);
	[SerializeField] float joystickYawSpeed = 1f;

	public static bool Enabled = false;

	public static bool InvertVerticalControl {
		get;
		private set;
	}

	public static void ResetPitch () {
		if (!PitchAxis) {
			return;
		}
		PitchAxis.localRotation = Quaternion.identity;
	}

	public static void ToggleInvertVerticalControl () {
		InvertVerticalControl = !InvertVerticalControl;
		VRMT_UIController.UpdateInvertVerticalControl();
	}

	void OnEnable () {
		VRMT_Player.characterController.enabled = false;
		VRMT_Player.ovrPlayerController.enabled = false;

		// The controllers are cached on the first enable only.
		if (leftHandController == null) {
			leftHandController = VRMT_HydraInput.leftHandController;
		}
		if (rightHandController == null) {
			rightHandController = VRMT_HydraInput.rightHandController;
		}

		Enabled = true;

		if (!PitchAxis) {
			PitchAxis = pitchAxis;
		}
	}

	void OnDisable () {
		Enabled = false;
		VRMT_Player.characterController.enabled = true;
		VRMT_Player.ovrPlayerController.enabled = true;
	}

	void Update () {
		if (!VRMT_GameController.HydraConnectedAndInitialized) {
			return;
		}

		// The controller's rotation at the moment of the press is the zero point for steering.
		if (rightHandController.GetButtonDown(SixenseButtons.BUMPER)) {
			startingRot = rightHandController.Rotation;
			pitching = true;
		}

		if (pitching) {
			// offset of the controller from where the bumper was pressed, in -180..180
			Vector3 offsetAngles = (rightHandController.Rotation * Quaternion.Inverse(startingRot)).eulerAngles;
			// eulerAngles come back in 0..360, so 350 becomes -10, and a small tilt the other way
			// gives a small negative value.
			if (offsetAngles.y > 180f) {
				offsetAngles.y -= 360f;
			}
			if (offsetAngles.x > 180f) {
				offsetAngles.x -= 360f;
			}

			// The offset is clamped, then scaled. With the defaults, a 60 degree tilt clamps to 45
			// and turns 90 degrees per second. Yaw turns the whole body, while pitch turns only
			// pitchAxis.
			float yaw = Mathf.Clamp(offsetAngles.y, -maxRotationAngle.y, maxRotationAngle.y) * rotationSpeed.y;
			float pitch = Mathf.Clamp(offsetAngles.x, -maxRotationAngle.x, maxRotationAngle.x) * rotationSpeed.x * (InvertVerticalControl ? -1 : 1);

			transform.Rotate(0f, yaw * Time.deltaTime, 0f);
			pitchAxis.Rotate(pitch * Time.deltaTime, 0f, 0f);
		}
		else {
			// This is not multiplied by deltaTime, so the turn rate is per frame.
			transform.Rotate(Vector3.up, rightHandController.JoystickX * joystickYawSpeed);
		}

		if (rightHandController.GetButtonUp(SixenseButtons.BUMPER)) {
			pitching = false;
		}

		Vector3 strafe = transform.right * leftHandController.JoystickX * moveSpeed.x;
		// The invert setting flips climbing as well as pitch.
		Vector3 climb = transform.up * rightHandController.JoystickY * moveSpeed.y * (InvertVerticalControl ? -1 : 1);
		// Uses pitchAxis.forward, so forward motion follows the pitched view, including up and
		// down.
		Vector3 forward = pitchAxis.forward * leftHandController.JoystickY * moveSpeed.z;

		transform.position += strafe * Time.deltaTime + climb * Time.deltaTime + forward * Time.deltaTime;
	}
}

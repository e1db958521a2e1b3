/*
 * The player root, exposed through statics so other scripts can reach its components. Awake caches
 * those components and the starting pose, turns walking on and turns flying off. SetWalkOrFly
 * swaps the walking controller and footsteps for the flying controls, updates the UI button and
 * plays the matching sounds. rotationAmount collects turns from TurnAvatar and the Hydra walking
 * controller. Reset restores the pose cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(OVRPlayerController))]
[RequireComponent(typeof(VRMT_FootstepAudio))]
[RequireComponent(typeof(MouseLook))]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(VRMT_KeyboardMouseInput))]
[RequireComponent(typeof(VRMT_HydraWalkingController))]
[RequireComponent(typeof(VRMT_FlyingControls))]
public class VRMT_Player : MonoBehaviour {
	/// <summary>
	/// The number of degrees added per TurnAvatar call.
	/// </summary>
	public const int RotationRatchet = 15;

	public static System.Action onRecalibrate;
	public static System.Action onFly;

	public bool mouseMovementEnabled;

	public Material handsMaterial;
	public Transform handsToFaceTrans;

	public static VRMT_Player me;
	public static Transform playerTransform;
	/// <summary>
	/// A shared total of turns, written by TurnAvatar and VRMT_HydraWalkingController.
	/// </summary>
	public static float rotationAmount = 0;

	public static CharacterController characterController;
	public static OVRPlayerController ovrPlayerController;
	public static VRMT_HydraWalkingController hydraWalkingController;
	public static VRMT_FlyingControls flyingControls;
	static VRMT_FootstepAudio footstepAudio;
	static MouseLook mouseLook;
	
	static Vector3 startingPosition;
	static Quaternion startingRotation;

	public static bool Flying {
		get;
		private set;
	}

	void Awake () {
		me = this;

		playerTransform = GetComponent<Transform>();
		startingPosition = playerTransform.position;
		startingRotation = playerTransform.rotation;
		
		characterController = GetComponent<CharacterController>();
		ovrPlayerController = GetComponent<OVRPlayerController>();
		ovrPlayerController.SetSkipMouseRotation(!mouseMovementEnabled);
		
		hydraWalkingController = GetComponent<VRMT_HydraWalkingController>();
		hydraWalkingController.enabled = true;
		
		flyingControls = GetComponent<VRMT_FlyingControls>();
		// Walking is the starting mode.
		flyingControls.enabled = false;
		
		footstepAudio = GetComponent<VRMT_FootstepAudio>();
		mouseLook = GetComponent<MouseLook>();
	}

	public static void Recalibrate () {
		OVRManager.display.RecenterPose();
		// Both callbacks are optional; they are called only when something is subscribed.
		if (onRecalibrate != null) {
			onRecalibrate();
		}
	}

	public static void Reset () {
		playerTransform.position = startingPosition;
		playerTransform.rotation = startingRotation;
		VRMT_FlyingControls.ResetPitch();
	}

	public static void ToggleWalkAndFly() {
		VRMT_UIController.CloseOptionsPalette();
		SetWalkOrFly(!Flying);
	}
	
	public static void SetWalkOrFly (bool fly) {
		// Enabling flying controls runs their OnEnable, which switches off the character
		// controllers; disabling them switches those controllers back on.
		hydraWalkingController.enabled = !fly;
		footstepAudio.enabled = !fly;
		flyingControls.enabled = fly;
		Flying = fly;
		VRMT_UIController.SetFlyWalkButtonText(!fly);

		if (fly) {
			VRMT_AudioController.me.startFlying.Play();
			VRMT_AudioController.me.flyLoop.Play();
			if (onFly != null) {
				onFly();
			}
		}
		else {
			VRMT_AudioController.me.stopFlying.Play();
			VRMT_AudioController.me.flyLoop.Stop();

			// Levels the pitch axis on landing.
			VRMT_FlyingControls.ResetPitch();
		}
	}

	public static void SetMouseLookEnabled (bool enabled) {
		mouseLook.enabled = enabled;
	}

	public static void TurnAvatar(bool right)
	{
		// For example, right adds 15 and left subtracts 15.
		rotationAmount += RotationRatchet * (right ? 1 : -1);
	}
}

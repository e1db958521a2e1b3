using Leap;
using UnityEngine;
using System.Collections;

/// <summary>
/// Leap hand model that teleports on a fist from the aiming hand and lets the other hand run the
/// tool while fisting.
/// </summary>
public class VRMT_LeapHandModel : SkeletalHand {
	// constants
	private const float FistSphereRadius = 50f;

	/// <summary>
	/// Degrees between the head's forward direction and the palm within which fist actions apply.
	/// </summary>
	private const float MaxAngleFistDoWorks = 40f;
	/// <summary>
	/// The ray starts 2 units out along the palm normal and casts back 5 units, so it covers
	/// surfaces up to 3 units behind the palm.
	/// </summary>
	private const float RayStartDist = 2f;
	private const float RayLength = 5f;

	[Header("VRMT_LeapHandModel")]
	[SerializeField] bool isAimingHand;
	[SerializeField] GameObject singleButtonInterface;

	private VRMT_LeapComponents leapComponents;
	private Transform forwardButton;
	private RaycastHit hit;
	
	private static VRMT_Interface assumedInterface;
	/// <summary>
	/// Shared across hands so the non-aiming hand can act on the aiming hand's behalf.
	/// </summary>
	private static VRMT_LeapHandModel currentAimingHand;

	// case teleport to point using aiming hand fist, then teleport to next point by aiming hand fist again

	private bool hasTeleportedForThisFist;

	// one tool coroutine per fist of the non-aiming hand
	private bool hasStartedToolForThisFist;

	// start only once
	private bool hasSetup;

	private bool FistAngleValid
	{
		get
		{
			// True when the palm lies within 40 degrees of where the head is looking.
			return Vector3.Angle(GetPalmPosition() - VRMT_HMDInput.trans.position, VRMT_HMDInput.trans.forward) < MaxAngleFistDoWorks;
		}
	}

	private void PositionForwardButton()
	{
		if (Physics.Raycast(GetPalmPosition() + GetPalmNormal().normalized * RayStartDist, -GetPalmNormal().normalized, out hit, RayLength, VRMT_Layers.OpticalForwardButtonSurfaceMask))
		{
			forwardButton.position = hit.point;
			forwardButton.rotation = Quaternion.LookRotation(GetPalmNormal());
		}
	}

	/// <summary>
	/// Starts the tool on a fist, repeats it every frame while the hand stays closed, and releases
	/// it when the hand opens.
	/// </summary>
	IEnumerator DoToolWhileFisting () 
	{
		// if it's not an aiming hand that hasn't ever fisted yet, make it do the same action as the aiming hand
		if (!isAimingHand) {

			// no aiming hand, so nothing to do yet
			if (currentAimingHand == null) { yield break; }
			
			// The non-aiming hand drives the tool through the aiming hand's pose.
			leapComponents.leapHand = currentAimingHand;
		}

		if (FistAngleValid) {
			assumedInterface.SelectedTool.DoToolDown_Optical(leapComponents);
		}

		// wait until the next frame to make sure fist size has been updated
		yield return null;

		// A sphere radius at or below 50 counts as a fist.
		while (hand_.SphereRadius <= FistSphereRadius) {
			if (FistAngleValid) {
				assumedInterface.SelectedTool.DoTool_Optical(leapComponents);
			}
			yield return null;
		}

		// Released even if the angle check failed on the down press.
		assumedInterface.SelectedTool.DoToolUp();
	}

	public override void InitHand ()
	{
		base.InitHand ();

		if (!hasSetup) {
			// The first init records the interface and shows it; later inits only show it again if
			// it was hidden.
			assumedInterface = VRMT_FloatingInterface.me;
			VRMT_FloatingInterface.me.gameObject.SetActive(true);
			VRMT_FloatingInterface.me.leapTurnArrows.SetActive(true);

			hasSetup = true;

		} else if (!VRMT_FloatingInterface.me.gameObject.activeSelf) {
			VRMT_FloatingInterface.me.gameObject.SetActive(true);
		}

		leapComponents = new VRMT_LeapComponents {
			_interface = assumedInterface,
			leapHand = this
		};

		if (VRMT_LeapInput.leapDoMethod == LeapDoMethod.HandButton && isAimingHand) {
			singleButtonInterface.SetActive(true);
		}

		if (isAimingHand) {
			currentAimingHand = this;

			if (VRMT_LeapInput.leapDoMethod == LeapDoMethod.PushButton) {
				// PushButton mode spawns one forward button per aiming hand, which follows the
				// palm and is destroyed with the hand.
				forwardButton = (Instantiate(VRMT_GameController.me.staticStuff.leapForwardButton) as GameObject).transform;
				var forwardButtonElement = forwardButton.GetComponent<VRMT_LeapButtonElement>();
				forwardButtonElement.leapHand = this;
			}
		}
	}

	// Update is called once per frame
	public override void UpdateHand()
	{
		base.UpdateHand();
		// sometimes doesn't load right after started...
		if (assumedInterface == null) {
			Debug.LogError("No assumed / floating interface?!");
			return;
		}

		if (isAimingHand) {
			assumedInterface.SelectedTool.DoToolDisplay_Optical(leapComponents);

			// A new fist teleports the player 1 unit above the terrain point under the head's
			// gaze.
			if (!hasTeleportedForThisFist && hand_.SphereRadius <= FistSphereRadius) {

				Transform camTrans = VRMT_HMDInput.trans;
				if (Physics.Raycast(camTrans.position, camTrans.forward, out hit, Mathf.Infinity, VRMT_Layers.TerrainMask))
				{
					VRMT_Player.playerTransform.position = hit.point + Vector3.up;
				}

				hasTeleportedForThisFist = true;
			}
			else if (hasTeleportedForThisFist && hand_.SphereRadius > FistSphereRadius) {
				hasTeleportedForThisFist = false;
			}

		// if the tool is currently used (by your dominant hand and hence not down), don't perform actions with other hands!
		} else if (!assumedInterface.IsToolDown) {

			if (VRMT_LeapInput.leapDoMethod == LeapDoMethod.DropTool) {
				if (!hasStartedToolForThisFist && hand_.SphereRadius <= FistSphereRadius) {
					StartCoroutine(DoToolWhileFisting());
					hasStartedToolForThisFist = true;
				}
				else if (hand_.SphereRadius > FistSphereRadius) {
					hasStartedToolForThisFist = false;
				}
			}
		}

		if (forwardButton == null)
		{
			return;
		}

		PositionForwardButton();
	}

	void OnDestroy()
	{
		if (!isAimingHand)
		{
			return;
		}

		// Clears the shared reference so the other hand stops following a destroyed aiming hand.
		currentAimingHand = null;
		if (forwardButton != null)
		{
			Destroy(forwardButton.gameObject);
		}
	}
}

/*
 * Fills a ring on a tutorial button while the player's gaze ray rests on it. After
 * nextButtonHoldTime seconds it advances the tutorial or toggles it, depending on the name of the
 * button's parent.
 */
using UnityEngine;

public class VRMT_NextButtonGazeSelect : MonoBehaviour
{
	public float nextButtonHoldTime = 1.0f;

	/// <summary>
	/// Infinity marks that no gaze is in progress.
	/// </summary>
	private float startGazeTime = Mathf.Infinity;
	private Transform innerCirlce;
	private RaycastHit hit;

	private bool IsGazing { get { return startGazeTime != Mathf.Infinity; } }

	private void Update()
	{
		// The ray runs 30 units along this object's forward axis and hits only the next-button
		// layer mask.
		if (Physics.Raycast(transform.position, transform.forward, out hit, 30, VRMT_Layers.NextButtonMask))
		{
			// Init inner circle
			
			if (innerCirlce == null)
			{
				innerCirlce = hit.transform.FindChild("Inner circle");
				
				if (innerCirlce == null)
				{
					Debug.LogError(hit.transform.name + " must have a child named 'Inner circle'!", hit.transform);
					return;
				}
				
				innerCirlce.gameObject.SetActive(true);
			}
			
			// Update inner circle animation

			if (!IsGazing)
			{
				startGazeTime = Time.time;
			}

			// Lerp clamps its factor, so the ring grows from 0 to exactly 1 and stays there; with
			// a 1 second hold, half a second in gives 0.5.
			float interp = Mathf.Lerp(0, 1, (Time.time - startGazeTime) / nextButtonHoldTime);
			innerCirlce.localScale = Vector3.one * interp;

			// Update next button visibility

			if (interp == 1)
			{
				switch (hit.transform.parent.name)
				{
				case "Next button":
					VRMT_DemoSequence.NextMessage();
					break;
				case "X button":
					VRMT_DemoSequence.ToggleTutorialActive();
					break;
				default:
					Debug.LogError("Something went wrong in the bullshity look button, you don't say?! Unsupported button name.");
					break;
				}

				// A gaze that stays on the button starts a new hold.
				startGazeTime = Time.time;
			}
		}
		else if (IsGazing)
		{
			startGazeTime = Mathf.Infinity;

			innerCirlce.localScale = Vector3.zero;
			innerCirlce.gameObject.SetActive(false);
			
			innerCirlce = null;
		}
	}
}

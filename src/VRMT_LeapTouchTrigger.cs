/*
 * A trigger on a Leap physics hand that presses UI buttons it touches. Touching a "doTool" Leap
 * button starts the floating interface's selected tool, and a coroutine calls DoTool_Optical every
 * frame until the hand leaves that button. Any other button goes to VRMT_ButtonHandler with
 * State.On.
 */
using UnityEngine;
using System.Collections;

public class VRMT_LeapTouchTrigger : VRMT_TouchTrigger
{
	public RigidHand leapPhysicsHand;
	public bool isPalmTrigger;

	private VRMT_LeapComponents leapComponents;
	private VRMT_Interface assumedInterface;

	public override bool ToolSettingsStack { get { return false; } }

	void Awake ()
	{
		assumedInterface = VRMT_FloatingInterface.me;

		leapComponents = new VRMT_LeapComponents { _interface = this.assumedInterface };

		// throw an error if things aren't set up right
		if (!leapPhysicsHand) {
			Debug.LogError ("Go set the leapPhysicsHand (Leap.RigidHand) on the Leap physics hand!", this);
			// Without a hand, the trigger removes its own object.
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		var button = other.GetComponent<VRMT_ButtonElement> ();

		if (!button) {
			return;
		}

		// Records which trigger touched the button before it is handled.
		button.touchedBy = this;

		if (button is VRMT_LeapButtonElement && button.action == "doTool") {
			var leapButton = button as VRMT_LeapButtonElement;

			// Palm-only buttons ignore finger triggers, except under DropTool, where any trigger
			// may fire them.
			if (leapButton.onlyTriggerOnPalm && !isPalmTrigger && VRMT_LeapInput.leapDoMethod != LeapDoMethod.DropTool) {
				return;
			}

			leapComponents.leapHand = leapButton.leapHand;
			assumedInterface.SelectedTool.DoToolDown_Optical (leapComponents);

			// kick off tool doing
			StartCoroutine (DoTool ());
		} else {
			VRMT_ButtonHandler.HandleButton (button, State.On);
		}
	}

	IEnumerator DoTool ()
	{
		// Runs until OnTriggerExit calls StopAllCoroutines or the object is destroyed.
		while (true) {
			assumedInterface.SelectedTool.DoTool_Optical (leapComponents);
			yield return null;
		}
	}

	void OnDestroy () {
		if (!assumedInterface) {
			return;
		}

		// Ends a tool that is still down when this trigger goes away.
		if (assumedInterface.IsToolDown) {
			assumedInterface.SelectedTool.DoToolUp ();
		}
	}

	void OnTriggerExit (Collider other)
	{
		var button = other.GetComponent<VRMT_ButtonElement> ();

		if (button && button is VRMT_LeapButtonElement && button.action == "doTool") {
			assumedInterface.SelectedTool.DoToolUp ();
			// Stops every coroutine on this component, which includes DoTool.
			StopAllCoroutines ();
		}
	}

}

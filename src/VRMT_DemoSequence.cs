/*
 * Runs one tutorial sequence that steps through an array of messages, showing each one's text, an
 * optional helper arrow and, after a delay, a next button. Its state is static and held by the
 * single instance that passed Start, so NextMessage and ToggleTutorialActive work only after that
 * Start. Each message schedules coroutines for delayed display, the next button and auto-hiding.
 * Stepping or toggling stops them all, so nothing from an earlier message fires late. Subclasses
 * react to game events through the virtual handlers that AttachEvents subscribes and OnDestroy
 * removes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A delayDisplay of zero shows the message at once, an empty nextText shows no next button, and a
/// non-empty functionName hands the message to HandleTutMessageFunctions.
/// </summary>
[System.Serializable]
public class VRMT_TutorialMessage
{
	public string message;
	public float delayDisplay = 1.0f;
	public Transform helperArrowTarget;
	public string nextText = "Next";
	public bool waitForSomething;
	public string functionName;
}

public class VRMT_DemoSequence : MonoBehaviour
{
	const string waitForSpraybeamDelegateName = "waitForSpraybeam";

	public static bool ShowingTutorial { get; private set; }
	private static VRMT_DemoSequence me;

	[SerializeField]
	protected VRMT_TutorialMessage[] messages;
	[SerializeField]
	private GameObject tutorialRootGO;
	[SerializeField]
	private Text tutorialText;
	[SerializeField]
	private Text nextText;
	[SerializeField]
	private Transform helperArrowBase;

	/// <summary>
	/// Index into messages that only grows; once it passes the last message, DisplayMessage hides
	/// the tutorial root instead of showing text.
	/// </summary>
	private static int currentMessage;
	private static VRMT_HelperArrow helperArrow;
	private static GameObject nextTextGO;

	[SerializeField]
	private float nextButtonDelay = 1.0f;
	[SerializeField]
	private float hideAfterIgnoredForTime = 15.0f;

	private static int n;

	protected virtual void HandleTutMessageFunctions(VRMT_TutorialMessage tutMessage)
	{
	}

	protected virtual void OnToolStateChanged(object sender, ToolStateChangedEventArgs args)
	{
	}

	protected virtual void OnButtonPressed(VRMT_ButtonHandlerEventArgs args)
	{
	}
	
	protected virtual void OnSettingsPanelCreated(object sender, SettingsPanelCreatedEventArgs args)
	{
	}
	
	protected virtual void OnRecalibrated()
	{
	}

	protected virtual void OnStartedFlying()
	{
	}

	protected virtual void Start()
	{
		// A second instance stops here before subscribing to events or touching the static state.
		if (me)
		{
			Debug.LogError("More than one DemoSequence in the scene?! Impossiburru!", this);
			return;
		}

		me = this;

		AttachEvents();

		helperArrow = VRMT_HelperArrow.Create(helperArrowBase);
		helperArrow.transform.parent = tutorialRootGO.transform;

		nextTextGO = nextText.gameObject;

		ShowingTutorial = true;
		DisplayMessage();
	}

	public static void NextMessage()
	{
		if (!me)
		{
			Debug.LogError("No singleton for DemoSequence?! Abort!");
			return;
		}

		// Cancels the previous message's pending display, next-button and auto-hide coroutines
		// before moving on.
		me.StopAllCoroutines();

		currentMessage++;

		// While the tutorial is hidden the index still advances, so the new message appears when
		// the tutorial is toggled back on.
		if (ShowingTutorial)
		{
			DisplayMessage();
		}
	}

	public static void ToggleTutorialActive()
	{
		// The pending coroutines of the shown message are stopped, as on NextMessage.
		me.StopAllCoroutines();

		ShowingTutorial = !ShowingTutorial;

		VRMT_UIController.UpdateTutorialVisibility();

		if (ShowingTutorial)
		{
			// Turning it back on redisplays the current message at once, skipping its
			// delayDisplay.
			DisplayMessage(true);
		}
	}

	private static void DisplayMessage(bool immediately=false)
	{
		// The next button is hidden first so the previous message's button does not linger through
		// the new delay.
		nextTextGO.SetActive(false);

		if (currentMessage < me.messages.Length)
		{
			VRMT_TutorialMessage tutMessage = me.messages[currentMessage];
			
			me.tutorialText.text = tutMessage.message;
			
			if (tutMessage.delayDisplay != 0.0f && !immediately)
			{
				me.StartCoroutine(DisplayMessageAfterDelay(tutMessage));
			}
			else
			{
				// Play tut sound
				AudioSource.PlayClipAtPoint(VRMT_AudioController.tutorialClip, me.tutorialRootGO.transform.position, VRMT_AudioController.tutorialVolume);
			}

			if (tutMessage.helperArrowTarget)
			{
				if (!helperArrow.Active)
				{
					helperArrow.Active = true;
				}

				helperArrow.target = tutMessage.helperArrowTarget;
			}
			else if (helperArrow)
			{
				helperArrow.Active = false;
			}

			if (tutMessage.nextText != string.Empty)
			{
				me.StartCoroutine(DisplayNextButtonAfterDelay(tutMessage));
			}
			else
			{
				nextTextGO.SetActive(false);
			}

			if (tutMessage.functionName != string.Empty)
			{
				me.HandleTutMessageFunctions(tutMessage);
			}

			// Hide message if the player ignores it

			me.StartCoroutine(HideMessageIfIgnored());
		}
		else
		{
			me.tutorialRootGO.gameObject.SetActive(false);
			Debug.Log("Reached the end of the sequence.");
		}
	}

	private static IEnumerator DisplayMessageAfterDelay(VRMT_TutorialMessage tutMessage)
	{
		me.tutorialRootGO.SetActive(false);

		yield return new WaitForSeconds(tutMessage.delayDisplay);

		// Play tut sound

		AudioSource.PlayClipAtPoint(VRMT_AudioController.tutorialClip, me.tutorialRootGO.transform.position, VRMT_AudioController.tutorialVolume);

		me.tutorialRootGO.SetActive(true);
	}

	private static IEnumerator DisplayNextButtonAfterDelay(VRMT_TutorialMessage tutMessage)
	{
		// Wait a bit until displaying the next button, because if it's immediately visible, the user may tap it accidentally by thinking he's tapping the current message panel.

		yield return new WaitForSeconds(me.nextButtonDelay);

		// Every message but the last shows its own next text; with five messages, index 4 shows
		// FIN! instead.
		if (currentMessage < me.messages.Length - 1)
		{
			me.nextText.text = tutMessage.nextText;
		}
		else
		{
			me.nextText.text = "FIN!";
		}

		nextTextGO.SetActive(true);
	}

	// Hides message if the player ignores it
	private static IEnumerator HideMessageIfIgnored()
	{
		n++;

		// If nothing stops this coroutine within hideAfterIgnoredForTime seconds (15 by default),
		// the tutorial is switched off.
		yield return new WaitForSeconds(me.hideAfterIgnoredForTime);
		
		if (ShowingTutorial)
		{
			ToggleTutorialActive();
		}
	}

	/// <summary>
	/// Removing each handler before adding it keeps a handler from being subscribed twice if this
	/// runs again.
	/// </summary>
	private void AttachEvents()
	{
		// Register to tut message relevant events.

		VRMT_Tool.ToolStateChanged -= OnToolStateChanged;
		VRMT_Tool.ToolStateChanged += OnToolStateChanged;

		VRMT_ButtonHandler.ButtonPressed -= OnButtonPressed;
		VRMT_ButtonHandler.ButtonPressed += OnButtonPressed;

		VRMT_Tool.SettingsPanelCreated -= OnSettingsPanelCreated;
		VRMT_Tool.SettingsPanelCreated += OnSettingsPanelCreated;

		VRMT_Player.onRecalibrate -= OnRecalibrated;
		VRMT_Player.onRecalibrate += OnRecalibrated;
		
		VRMT_Player.onFly -= OnStartedFlying;
		VRMT_Player.onFly += OnStartedFlying;
	}

	// Lets go of the tut message events so a destroyed tutorial's handlers no longer run.
	void OnDestroy()
	{
		VRMT_Tool.ToolStateChanged -= OnToolStateChanged;
		VRMT_ButtonHandler.ButtonPressed -= OnButtonPressed;
		VRMT_Tool.SettingsPanelCreated -= OnSettingsPanelCreated;
		VRMT_Player.onRecalibrate -= OnRecalibrated;
		VRMT_Player.onFly -= OnStartedFlying;
	}
}

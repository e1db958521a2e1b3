/*
 * Routes each accepted press of an in-world UI button to an action chosen by the button's action
 * string. After the action it plays a click, marks the button selected in its group, records it as
 * lastPokedButton and raises ButtonPressed. A press that comes sooner than
 * uiSettings.delayBetweenButtonPresses after the previous accepted one is dropped before any of
 * this. Most actions are handed to other static controllers. The palette, page, prop, artpack and
 * avatar handlers here read their targets from the button's objectParameters or parse its
 * parameters string as an integer.
 */
using UnityEngine;

public class VRMT_ButtonHandler
{
	/// <summary>
	/// Set only after an action was dispatched, so it never holds a debounced button or one whose
	/// action was unsupported.
	/// </summary>
	public static VRMT_ButtonElement lastPokedButton;
	public delegate void ButtonPressedHandler(VRMT_ButtonHandlerEventArgs args);
	public static event ButtonPressedHandler ButtonPressed;
	
	/// <summary>
	/// Starting at -1 makes the first gap at least one second, which passes the default 0.1 s
	/// delay.
	/// </summary>
	static float lastButtonTime = -1f;
	public static void HandleButton(VRMT_ButtonElement button, State state = State.INVALID)
	{
		// Debounce example with a 0.1 delay: a press accepted at 5.00 makes a press at 5.05 be
		// dropped without moving lastButtonTime, so a press at 5.12 is accepted.
		if (Time.time - lastButtonTime < VRMT_GameController.me.uiSettings.delayBetweenButtonPresses)
			return;
		
		// Stamped before the switch, so even an unsupported action starts a new debounce window.
		lastButtonTime = Time.time;
		
		switch (button.action)
		{
			case "togglePalette": TogglePalette(button, state); break;
			case "changePage": ChangePage(button, state); break;
			case "propSelect": SelectProp(button, state); break;
			case "toolSelect": VRMT_Tool.HandleSelectToolButton(button, state); break;
			case "selectToolSetting": VRMT_Tool.HandleSelectToolSettingButton(button, state); break;
			case "selectArtpack": SelectArtpack(button, state); break;
			case "selectAvatar": SelectAvatar(button, state); break;
			case "toggleSaveOnQuit": VRMT_GameController.ToggleSaveOnQuit(); break;
			case "saveScene": VRMT_EntitySaveLoad.Save(); break;
			case "loadScene": 
				// The options palette is closed and every entity destroyed before the named scene
				// loads, so the loaded entities don't join the old ones.
				VRMT_UIController.CloseOptionsPalette();
				VRMT_Entity.DestroyAll();
				VRMT_EntitySaveLoad.LoadScene(button.parameters); break;
			case "toggleTutorial": VRMT_DemoSequence.ToggleTutorialActive(); break;
			case "resetDemo": VRMT_GameController.Reset(); break;
			case "toggleFlyWalk": VRMT_Player.ToggleWalkAndFly(); break;
			case "toggleTerrain": VRMT_GameController.ToggleTerrain(); break;
			case "incrementShadowSetting": VRMT_GraphicsSettings.IncrementShadowSetting(); break;
			case "toggleInvertFlyingY": VRMT_FlyingControls.ToggleInvertVerticalControl(); break;
			case "setLeapDoMethod": VRMT_LeapInput.SetLeapDoMethod(button); break;
			// Pages the prop list of the active artpack, passing true only when the parameter is
			// exactly "next".
			case "changePropPage": button.vrmtInterface.propUIs[VRMT_Artpack.ActiveArtpack].ChangePage( button.parameters == "next" ); break;
			case "turnAvatar": VRMT_Player.TurnAvatar(button.parameters == "right"); break;
			case "toggleGridSnapping": VRMT_Snapping.ToggleSnapToGrid(); break;
			// Unknown actions return here, so they make no sound, change no selection and raise no
			// event.
			default: 
				Debug.LogError("Unsupported button action " + button.action + "! See VRMT_ButtonStrings.cs.", button);
				VRMT_WorldConsole.Log("Unsupported button!", null, VRMT_WorldConsole.LogType.Log);
				return;
		}
		
		if (button.makeClickSound)
			AudioSource.PlayClipAtPoint(VRMT_AudioController.buttonPressedClip, button.transform.position, VRMT_AudioController.buttonPressedVolume);
		
		button.SetSelectedInGroup();
		lastPokedButton = button;
		
		// Listeners get the same state value this call was given, which is State.INVALID when the
		// caller passed none.
		if (ButtonPressed != null)
		{
			ButtonPressed(new VRMT_ButtonHandlerEventArgs
			{
				button = button,
				state = state
			});
		}
	}
	
	#region HANDLE BUTTONS
	
	/// <summary>
	/// Flips each object in objectParameters through its VRMT_UIPalette so the open-palette list
	/// stays in step. An object without that component is logged and left as it is.
	/// </summary>
	static void TogglePalette(VRMT_ButtonElement button, State state)
	{
		foreach (GameObject go in button.objectParameters)
		{
			VRMT_UIPalette palette = go.GetComponent<VRMT_UIPalette>();
			// Captured before the flip, so true here means the palette is now closing.
			bool lastState = go.activeSelf;
			if (palette)
			{
				palette.SetActive(!go.activeSelf);
			}
			else
			{
				Debug.LogError("Palettes to switch to must have the VRMT_UIPalette MB.", go);
			}

			// Keeps the interface's settingsPanelOpen flag equal to the settings palette's new
			// active state.
			if (button.vrmtInterface && go == button.vrmtInterface.toolSettingsPalette.gameObject)
				button.vrmtInterface.settingsPanelOpen = go.activeSelf;
			
			if (go == VRMT_UIController.me.optionsPalette && VRMT_FloatingInterface.me)
			{
				// Closing options brings the floating interface back unless both Hydra controllers
				// are ready. Opening options always hides it.
				if (lastState && !VRMT_GameController.HydraConnectedAndInitialized)
					VRMT_FloatingInterface.me.gameObject.SetActive(true);
				else
					VRMT_FloatingInterface.me.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// objectParameters[0] is the page to show and objectParameters[1] its parent. Every direct
	/// child of the parent is hidden except that page, so a page that isn't a direct child leaves
	/// all of them hidden.
	/// </summary>
	static void ChangePage(VRMT_ButtonElement button, State state)
	{
		Transform thingToShow = button.objectParameters[0].transform;
		
		foreach (Transform child in button.objectParameters[1].transform)
		{
			child.gameObject.SetActive(child == thingToShow);
		}
	}
	
	static void SelectArtpack(VRMT_ButtonElement button, State state)	// Clicked in the Options window
	{
		int artpackNum;
		try
		{
			artpackNum = System.Convert.ToInt32(button.parameters);
		}
		catch (System.Exception ex)
		{
			Debug.LogError("In changing brushset, failed to convert button param: " + ex);
			return;
		}
		
		// RPCMode.All runs the switch on every peer, this one included, through the active
		// artpack's network view.
		VRMT_Artpack.ActiveArtpack.networkView.RPC("SwitchToArtpack_RPC", RPCMode.All, artpackNum);
	}
	
	static void SelectAvatar(VRMT_ButtonElement button, State state) // Clicked in the Options window
	{
		try
		{
			VRMT_Avatar.SetAvatar(System.Convert.ToInt32(button.parameters));
		}
		catch (System.Exception ex)
		{
			Debug.LogError("In changing avatar, failed to convert button param: " + ex);
		}
	}
	
	static void SelectProp(VRMT_ButtonElement button, State state) 	// Clicked in the ArtPack, and then within that might change pages and hit one associated with props
	{
		int propNum = -1;
		
		try
		{
			propNum = System.Convert.ToInt32(button.parameters);
		}
		catch (System.Exception ex)
		{
			Debug.LogError("Error! Unable to convert prop button param to int. {" + ex.Message + "}");
			return;
		}
		
		VRMT_Interface _interface = button.vrmtInterface;
		// The button number counts from the start of its page, so the props on earlier pages are
		// added. With 12 there and parameter "3", prop 15 is chosen if the artpack has more than
		// 15 props; otherwise nothing changes.
		if (propNum >= 0 && _interface != null && _interface.CurrentPropUi.NumPropsOnPrevPages + propNum < VRMT_Artpack.Props.Length)
		{
			_interface.SetSelected(ItemType.Prop, _interface.CurrentPropUi.NumPropsOnPrevPages + (int)propNum);
			// Picking a prop also switches to the spraybeam tool.
			_interface.SetSelected(ItemType.Tool, VRMT_SpraybeamTool.toolNum);
		}
	}
	
	#endregion // HANDLE BUTTONS
	
	static int ButtonParamToInt(VRMT_ButtonElement button)
	{
		int param;
		try
		{
			param = System.Convert.ToInt32(button.parameters);
		}
		catch (System.Exception ex)
		{
			Debug.LogError("In changing brushset, failed to convert button param: " + ex);
			return -1;
		}
		return param;
	}
}

/// <summary>
/// Payload of ButtonPressed: the pressed button and the state passed to HandleButton.
/// </summary>
[System.Serializable]
public class VRMT_ButtonHandlerEventArgs
{
	public VRMT_ButtonElement button;
	public State state;
}

/*
 * Runs a tutorial demo in which a message flagged as waiting names an event, and the sequence
 * advances only when the user performs it. HandleTutMessageFunctions raises that name's flag in
 * waitingForFunc. The recalibrate, tool-state, button and flying callbacks each check their flag,
 * call NextMessage when the action matches, and clear the flag. Start must seed every key first.
 * The move and scale steps also require the move tool to stay on for a set time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class VRMT_2014_9_FigAndOculusConnectDemoSequence: VRMT_DemoSequence
{
  private const string WaitForRecalibrate = "waitForRecalibrate";
  private const string WaitForSpraybeam = "waitForSpraybeam";
  private const string WaitForPropPanelOpen = "waitForPropPanelOpen";
  private const string WaitForPropChange = "waitForPropChange";
  private const string WaitForToolPanelOpen = "waitForToolPanelOpen";
  private const string WaitForSelectMoveTool = "waitForSelectMoveTool";
  private const string WaitForStartMovingProp = "waitForStartMovingProp";
  private const string WaitForSettingsPanelOpen = "waitForSettingsPanelOpen";
  private const string WaitForScaleSelected = "waitForScaleSelected";
  private const string WaitForStartScalingProp = "waitForStartScalingProp";
  private const string WaitForPaintbrush = "waitForPaintbrush";
  private const string WaitForOptions = "waitForOptions";
  /// <summary>
  /// Messages must carry this value as their functionName, not the constant's name.
  /// </summary>
  private const string WaitForArtpack = "waitForBrushset";
  private const string WaitForFly = "waitForFly";

  /// <summary>
  /// True while the current message waits for the event under that key; read by every callback
  /// below.
  /// </summary>
  private readonly Dictionary<string, bool> waitingForFunc = new Dictionary<string, bool>();

  [SerializeField]
  private float moveToolHoldTime = 1.25f;

  private VRMT_ButtonElement moveScaleButton;

  /// <summary>
  /// Handle of the hold coroutine, kept so a release or a second press can stop it; it is not
  /// cleared when the coroutine finishes.
  /// </summary>
  private IEnumerator moveToolHoldRoutine;


  protected override void Start()
  {
    base.Start();

    // Seeding each key with false lets the callbacks read flags through the indexer; an unseeded
    // key would throw KeyNotFoundException on the first event.
    foreach (var key in new []
    {
      WaitForRecalibrate,
      WaitForSpraybeam,
      WaitForPropPanelOpen,
      WaitForPropChange,
      WaitForToolPanelOpen,
      WaitForSelectMoveTool,
      WaitForStartMovingProp,
      WaitForSettingsPanelOpen,
      WaitForScaleSelected,
      WaitForStartScalingProp,
      WaitForPaintbrush,
      WaitForOptions,
      WaitForArtpack,
      WaitForFly
    })
    {
      waitingForFunc[key] = false;
    }
  }
  protected override void HandleTutMessageFunctions(VRMT_TutorialMessage tutMessage)
  {
    base.HandleTutMessageFunctions(tutMessage);

    if (tutMessage.waitForSomething)
    {
      // The indexer setter adds unknown names too, but only the keys seeded in Start are ever
      // checked.
      waitingForFunc[tutMessage.functionName] = true;
      return;
    }

    // Only the default case exists, so every non-waiting function name is logged as unknown.
    switch (tutMessage.functionName)
    {
    default:
      VRMT_WorldConsole.Log("Unknown demo sequence function name: '" + tutMessage.functionName + "'", null);
      break;
    }
  }

  protected override void OnRecalibrated()
  {
    base.OnRecalibrated();
    if (waitingForFunc[WaitForRecalibrate])
    {
      NextMessage();
      waitingForFunc[WaitForRecalibrate] = false;
    }
  }

  protected override void OnToolStateChanged(object sender, ToolStateChangedEventArgs args)
  {
    base.OnToolStateChanged(sender, args);

    if (waitingForFunc[WaitForSpraybeam] && args.state == State.On &&
      sender is VRMT_SpraybeamTool)
    {
      NextMessage();
      waitingForFunc[WaitForSpraybeam] = false;
    }
    if (sender is VRMT_MoveTool)
    {
      // A second press stops the hold of the first, whose handle is replaced below.
      if (args.state == State.On && moveToolHoldRoutine != null)
        this.StopCoroutine(moveToolHoldRoutine);
      // Moving is tested before scaling, so with both flags raised only the move step is timed.
      // For example, with the default 1.25, releasing after 1 second stops the coroutine with no
      // advance, while holding for 1.25 seconds advances.
      if (waitingForFunc[WaitForStartMovingProp])
      {
        if (args.state == State.On)
        {
          moveToolHoldRoutine = WaitForMoveToolHold(WaitForStartMovingProp);
          this.StartCoroutine(moveToolHoldRoutine);
        }
        else if (args.state == State.Off && moveToolHoldRoutine != null)
          this.StopCoroutine(moveToolHoldRoutine);
      }
      else if (waitingForFunc[WaitForStartScalingProp])
      {
        if (args.state == State.On)
        {
          moveToolHoldRoutine = WaitForMoveToolHold(WaitForStartScalingProp);
          this.StartCoroutine(moveToolHoldRoutine);
        }
        else if (args.state == State.Off && moveToolHoldRoutine != null)
          this.StopCoroutine(moveToolHoldRoutine);
      }
    }
  }

  IEnumerator WaitForMoveToolHold(string key)
  {
    // The wait completes only if no Off event or new press stopped the routine; the key says which
    // step to clear.
    yield return new WaitForSeconds(moveToolHoldTime);
    NextMessage();
    waitingForFunc[key] = false;
  }

  protected override void OnButtonPressed(VRMT_ButtonHandlerEventArgs args)
  {
    base.OnButtonPressed(args);

    var button = args.button;

    // The branches form one else-if chain, so a press satisfies at most one waiting step. Palette
    // toggles are recognised by comparing the first object parameter with that interface's palette
    // object.
    if (waitingForFunc[WaitForPropPanelOpen] && button.action == "togglePalette" && 
      button.objectParameters[0] == button.vrmtInterface.propPalette.gameObject)
    {
      NextMessage();
      waitingForFunc[WaitForPropPanelOpen] = false;
    }
    else if (waitingForFunc[WaitForPropChange] && button.action == "propSelect")
    {
      // The step holds while every interface still shows the default prop, and one interface
      // picking another prop advances it. With no interfaces, All returns true and the step never
      // advances.
      if (VRMT_Interface.allInterfaces.All(_interface => 
        _interface.selectedPropIdx == VRMT_GameController.me.uiSettings.defaultProp))
        return;

      NextMessage();
      waitingForFunc[WaitForPropChange] = false;
    }
    else if (waitingForFunc[WaitForToolPanelOpen] && button.action == "togglePalette" &&
      button.objectParameters[0] == button.vrmtInterface.toolPalette.gameObject)
    {
      NextMessage();
      waitingForFunc[WaitForToolPanelOpen] = false;
    }
    else if (waitingForFunc[WaitForSelectMoveTool] && button.action == "toolSelect" &&
             button.parameters == button.vrmtInterface.selectedToolIdx.ToString())
    {
      // The match is by index text only: parameters must equal selectedToolIdx as a string, e.g.
      // "3" against 3.
      NextMessage();
      waitingForFunc[WaitForSelectMoveTool] = false;
    }
    else if (waitingForFunc[WaitForSettingsPanelOpen] && button.action == "togglePalette" &&
      button.objectParameters[0] == button.vrmtInterface.toolSettingsPalette.gameObject)
    {
      NextMessage();
      waitingForFunc[WaitForSettingsPanelOpen] = false;
    }
    else if (waitingForFunc[WaitForScaleSelected] && button.reflectedField != null &&
             button.reflectedField.Name == "doScale")
    {
      // The null check keeps buttons without a reflected field from failing on Name.
      NextMessage();
      waitingForFunc[WaitForScaleSelected] = false;
    }
    else if (waitingForFunc[WaitForPaintbrush] && button.action == "toolSelect" &&
             button.parameters == button.vrmtInterface.selectedToolIdx.ToString())
    {
      // This uses the same test as the move-tool branch, which comes first and so wins when both
      // flags are raised. Prop index 2 is then selected only on the pressing interface.
      NextMessage();
      waitingForFunc[WaitForPaintbrush] = false;
      
      // Switch to last prop
      args.button.vrmtInterface.SetSelected(ItemType.Prop, 2, false);
    }
    else if (waitingForFunc[WaitForOptions] && button.action == "togglePalette" &&
      button.objectParameters[0] == VRMT_UIController.me.optionsPalette)
    {
      // The options palette is one shared object compared directly, not a per-interface palette.
      NextMessage();
      waitingForFunc[WaitForOptions] = false;
    }
    else if (waitingForFunc[WaitForArtpack] && button.action == "selectArtpack" &&
      button.parameters == "1")
    {
      NextMessage();
      waitingForFunc[WaitForArtpack] = false;
    }
  }

  protected override void OnStartedFlying()
  {
    base.OnStartedFlying();
    if (waitingForFunc[WaitForFly])
    {
      NextMessage();
      waitingForFunc[WaitForFly] = false;
    }
  }
  protected override void OnSettingsPanelCreated(object sender, SettingsPanelCreatedEventArgs args)
  {
    base.OnSettingsPanelCreated(sender, args);

    // Select the scale button
    if (sender is VRMT_MoveTool)
    {
      // VRMT_Tool raises this once per interface while building panels, so a later interface
      // overwrites moveScaleButton and the arrow targets set here.
      var scaleTransform = args.uiGroup.FindChild("Btn - doScale");
      if (scaleTransform)
      {
        moveScaleButton = scaleTransform.gameObject.GetComponent<VRMT_ButtonElement>();
        if (!moveScaleButton)
        {
          VRMT_WorldConsole.Log("Scale button is lacking ButtonElement?!", null);
          return;
        }

        foreach (var message in messages)
        {
          if (message.functionName == WaitForScaleSelected)
          {
            // Points the helper arrow of each scale-selection message at this button.
            message.helperArrowTarget = moveScaleButton.transform;
          }
        }
      }
      else
      {
        VRMT_WorldConsole.Log("Scale button not found!", null);
      }
    }
  }
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// This is a base class for all tools
/// Tools will derive from this class and implement the appropriate actions for their type of tool
/// Where appropriate, tools should call the base class' virtual methods (OnSelected, OnDeselected, DoToolDown, DoTool)   
/// </summary>
public class VRMT_Tool : MonoBehaviour
{
  #region Events

  /// <summary>
  /// Static, so one subscriber hears state changes from every tool; the sender argument tells them
  /// apart.
  /// </summary>
  public delegate void ToolUsedHandler(object sender, ToolStateChangedEventArgs args);
  public static event ToolUsedHandler ToolStateChanged;

  /// <summary>
  /// Raised once per interface while a tool builds its settings panels, so listeners get one call
  /// per interface for each tool with public fields.
  /// </summary>
  public delegate void SettingsPanelCreatedHandler(object sender, SettingsPanelCreatedEventArgs args);
  public static event SettingsPanelCreatedHandler SettingsPanelCreated;

  #endregion

  public bool HasSettings { get; private set; }
  public bool ToolDown { get; private set; }
  
  /// <summary>
  /// Determines whether this tool can select entities in the world
  /// </summary>
  [SerializeField]
  private bool selectsObjects;

  /// <summary>
  /// The currently hovered transform
  /// </summary>
  protected Transform lastHoveredTrans;
  /// <summary>
  /// The transform this tool is currently holding in an 'on' state 
  /// </summary>
  protected Transform selectedTrans;
  /// <summary>
  /// Transform displaying the result of the raycast
  /// </summary>
  protected Transform displayTrans;

  /// <summary>
  /// The layers that the tool's raycast can hit
  /// </summary>
  [SerializeField]
  protected LayerMask raycastsOn = VRMT_Layers.TerrainMask;
  /// <summary>
  /// The extra layers that the tool's DoToolDown raycast can hit
  /// </summary>
  [SerializeField]
  protected LayerMask doToolDownExtraLayers;
  /// <summary>
  /// Union of raycastsOn and doToolDownExtraLayers, computed in Setup; it stays zero until Setup
  /// runs.
  /// </summary>
  protected LayerMask raycastsOnForDoToolDown;

  /// <summary>
  /// The distance from the origin that raycast can hit
  /// </summary>
  [SerializeField]
  protected float seekDistance = 20f;
  /// <summary>
  /// The material used for highlighting tools and props
  /// </summary>
  [SerializeField]
  private Material hoverMaterial;

  /// <summary>
  /// All FieldInfo and UI element pairs, indexed by interface,
  /// that a tool will have - INCLUDES INSPECTOR SETTINGS.
  /// </summary>
  [NonSerialized]
  public Dictionary<VRMT_Interface, List<FieldUiElementPair>> fieldUiElementPairsPerInterface = new Dictionary<VRMT_Interface, List<FieldUiElementPair>>();
  /// <summary>
  /// All FieldInfo and UI element pairs, indexed by interface,
  /// that a tool has active - ONLY INSPECTOR SETTINGS.
  /// </summary>
  [NonSerialized]
  public Dictionary<VRMT_Interface, List<FieldUiElementPair>> activeSettings = new Dictionary<VRMT_Interface, List<FieldUiElementPair>>();
  
  /// <summary>
  /// Filled only by ReflectMembersAndBuildSettingsPanels; OnSelected indexes it whenever
  /// HasSettings is true, so every interface must have an entry by then.
  /// </summary>
  private Dictionary<VRMT_Interface, GameObject> toolSettingsPanelPerInterface = new Dictionary<VRMT_Interface, GameObject>();
  /// <summary>
  /// Key - original mat; Value - transform and tool controller list
  /// </summary>
  protected Dictionary<Transform, VRMT_RendererData> originalMaterials = new Dictionary<Transform, VRMT_RendererData>();
  
  [SerializeField]
  private bool showRay;
  public LeapToolInterface leapToolInterface;

  protected RaycastHit hit;

  /// <summary>
  /// These tools have been instantiated, set up, and ready for use now.
  /// </summary>
  public static void SetupAllTools()
  {
    // Every tool in the game controller's list must be instantiated before this runs, since Setup
    // builds UI on each interface.
    foreach (var tool in VRMT_GameController.me.tools)
      tool.Setup();
  }

  public virtual void Setup()
  {
    ToolDown = false;

    HasSettings = false;
    // Only public fields are listed, so a tool with none skips panel building and HasSettings
    // stays false.
    if (GetType().GetFields().Length != 0)
    {
      ReflectMembersAndBuildSettingsPanels();
    }

    // Initialize these here so that we don't get null references.
    foreach (var _interface in VRMT_Interface.allInterfaces)
    {
      // Overwrites any existing list, so calling Setup again drops the settings that were active.
      activeSettings[_interface] = new List<FieldUiElementPair>();
    }

    // Must follow the serialized fields being loaded; an inspector change to either mask after
    // Setup is not picked up here.
    raycastsOnForDoToolDown = raycastsOn | doToolDownExtraLayers;
  }

  #region State Functions

  /// <summary>
  /// Called when another tool has been unselected and this one is being selected
  /// </summary>
  public virtual void OnSelected(VRMT_Interface _interface = null)
  {
    // Falls back to the shared selected material when the inspector left hoverMaterial empty.
    if (hoverMaterial == null)
      hoverMaterial = VRMT_GameController.me.uiSettings.selectedMaterial;

    // On first selection the shared reticle is taken and left in its current state; later
    // selections reactivate it because OnDeselected hid it.
    if (displayTrans == null)
      displayTrans = VRMT_GameController.me.reticleDisplay;
    else
      displayTrans.gameObject.SetActive(true);

    if (_interface)
    {
      // See if we have any tool settings to show.
      _interface.showToolSettingsButton.SetActive(HasSettings);

      // HasSettings true means toolSettingsPanelPerInterface has this interface's panel, so the
      // lookup below cannot miss.
      if (HasSettings == true)
      {
        // If there are settings and the panel is open, set it to active.
        if (_interface.settingsPanelOpen)
          _interface.toolSettingsPalette.SetActive(true);

        // Set only the corresponding interface's palette as active.
        _interface.toolSettingsPalette.SetExclusiveActiveObject(toolSettingsPanelPerInterface[_interface]);
      }
      else
      {
        // Hides the palette even if the user left it open, since this tool has nothing to show.
        _interface.toolSettingsPalette.SetActive(false);
      }
    }

    if (_interface)
      _interface.SetRayVisible(showRay);
  }
  /// <summary>
  /// Called when this tool is being deselected
  /// </summary>
  public virtual void OnDeselected()
  {
    // Materials are restored only when a reticle was assigned, so a tool deselected before its
    // first OnSelected keeps no highlight state.
    if (displayTrans) 
    {
      displayTrans.gameObject.SetActive(false);

      ResetPreviousMaterials();

      // The hovered entity is let go, so hovering it again highlights it.
      if (lastHoveredTrans != null)
      {
        VRMT_Entity prevHoveredEntity = lastHoveredTrans.GetComponent<VRMT_Entity>();
        if (prevHoveredEntity)
          prevHoveredEntity.SetUnselected();
        lastHoveredTrans = null;
      }
    }
  }

  /// <summary>
  /// This function uses the common stuff of all the displays below.
  /// It's a helper method.
  /// </summary>
  /// <param name="components"> The components class that holds
  /// the position/direction of wand, leap, whatever</param>
  private void DoToolDisplay_Core(VRMT_InputComponents components)
  {
    // Default ray end 100 units along the aim; the raycasts below shorten it to the hit point when
    // they hit.
    if (showRay)
      components._interface.SetToolRayHitPoint(components.Position + (components.Forward * 100f));

    // Hover highlighting is skipped while a transform is held, so the held object keeps its
    // current look.
    if (selectsObjects && selectedTrans == null)
    {
      // Put entities to hover-mat and unhover them.
      if (Physics.Raycast(components.Position, components.Forward,
        out hit, seekDistance, (VRMT_Layers.EntityMask |
                                VRMT_Layers.SpanPointEntityMask |
                                VRMT_Layers.SpanMask)))
      {
        if (showRay)
          components._interface.SetToolRayHitPoint(hit.point);

        // Re-highlighting only on a change avoids adding the same transforms to originalMaterials
        // twice, where Dictionary.Add would throw.
        if (lastHoveredTrans == null ||
            hit.collider.transform != lastHoveredTrans)
        {
          if (lastHoveredTrans != null)
          {
            // Restore must happen before SetMat_R below, because SetMat_R records the current
            // materials as the originals.
            ResetPreviousMaterials();
            
            VRMT_Entity prevHoveredEntity = lastHoveredTrans.GetComponent<VRMT_Entity>();
            if (prevHoveredEntity)
              prevHoveredEntity.SetUnselected();
          }
          
          lastHoveredTrans = hit.collider.transform;
          
          // Span points are highlighted on themselves only; other entities get their whole child
          // hierarchy highlighted.
          SetMat_R(lastHoveredTrans, hoverMaterial, 
                    !lastHoveredTrans.GetComponent<VRMT_SpanPointEntity>());

          VRMT_Entity hoveredEntity = lastHoveredTrans.GetComponent<VRMT_Entity>();
          if (hoveredEntity)
            hoveredEntity.SetSelected();
        }
      }
      else if (lastHoveredTrans != null)
      {
        ResetPreviousMaterials();

        VRMT_Entity prevHoveredEntity = lastHoveredTrans.GetComponent<VRMT_Entity>();
        if (prevHoveredEntity)
          prevHoveredEntity.SetUnselected();
        lastHoveredTrans = null;
      }
    }
    
    // A zero mask means this tool has no reticle target, so the reticle is hidden every frame.
    if (raycastsOn != 0)
    {
      // Enabled unconditionally here, so the activeSelf check below is already true.
      displayTrans.gameObject.SetActive(true);

      // Uses a fixed 100-unit range rather than seekDistance, so the reticle can land farther than
      // the tool can act.
      if (Physics.Raycast(components.Position, components.Forward,
                          out hit, 100f, raycastsOn)) 
      {
        if (showRay)
          components._interface.SetToolRayHitPoint(hit.point);

        if (displayTrans.gameObject.activeSelf == false)
          displayTrans.gameObject.SetActive(true);
        
        displayTrans.position = hit.point;
        // The reticle's forward faces along the surface normal.
        displayTrans.rotation = Quaternion.LookRotation(hit.normal);
      } 
      else if (displayTrans.gameObject.activeSelf)
      {
        displayTrans.gameObject.SetActive(false);
      }
    }
    else
    {
      displayTrans.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Handles updating the tool when tooldown is not active for wand
  /// </summary>
  public virtual void DoToolDisplay_Wand(VRMT_WandComponents wandComponents)
  {
    DoToolDisplay_Core(wandComponents);
  }

  /// <summary>
  /// Handles updating the tool when tooldown is not active for Optical
  /// </summary>
  public virtual void DoToolDisplay_Optical(VRMT_LeapComponents leapComponents)
  {
    DoToolDisplay_Core(leapComponents);
  }

  /// <summary>
  /// Handles updating the tool when tooldown is not active for Keyboard/Mouse
  /// </summary>
  public virtual void DoToolDisplay_Mouse(VRMT_MouseComponents mouseComponents)
  {
    DoToolDisplay_Core(mouseComponents);
  }
  
  public virtual void DoToolDisplay_Gamepad(VRMT_GamepadComponents gamepadComponents)
  {
    DoToolDisplay_Core(gamepadComponents);
  }

  /// <summary>
  /// Called when the tool button is pressed for the first time.
  /// Handles setting up the tool.
  /// </summary>
  protected virtual void DoToolDown_Core()
  {
    // Set before the event fires so handlers see ToolDown as true.
    ToolDown = true;
    
    // A new args object defaults state to the enum's first value; DoToolUp passes State.Off
    // explicitly.
    if (ToolStateChanged != null)
      ToolStateChanged(this, new ToolStateChangedEventArgs());

    // Any press counts as an unsaved change, even when the tool then hits nothing.
    VRMT_EntitySaveLoad.AllChangesSaved = false;
  }

  /// <summary>
  /// Called when a raycast hits something after the tool button is initially pressed
  /// </summary>
  protected virtual void DoToolDownAndHit_Core(VRMT_InputComponents components)
  {
  }


  /// <summary>
  /// Handles setting up the tool when the button is pressed down for the wand
  /// </summary>
  public virtual void DoToolDown_Wand(VRMT_WandComponents wandComponents)
  {
    DoToolDown_Core();

    // Press uses the extended mask raycastsOnForDoToolDown, while per-frame DoTool casts use
    // raycastsOn only.
    if (Physics.Raycast(wandComponents.handTrans.position, wandComponents.handTrans.forward,
      out hit, seekDistance, raycastsOnForDoToolDown)) {
      DoToolDownAndHit_Core(wandComponents);
    }
  }
  
  /// <summary>
  /// Handles setting up the tool when the button is pressed down for a Hydra
  /// </summary>
  public virtual void DoToolDown_Sixense(VRMT_SixenseHandComponents sixenseComponents)
  {
    // Treated as a wand, so the hand transform's position and forward are the aim.
    DoToolDown_Wand(sixenseComponents);
  }
  
  /// <summary>
  /// Handles setting up the tool when the button is pressed down for VRcade
  /// </summary>
  public virtual void DoToolDown_VRcade(VRMT_VRcadeHandComponents vrcadeComponents)
  {
    DoToolDown_Wand(vrcadeComponents);
  }

  /// <summary>
  /// Handles setting up the tool when the button is pressed down for Leap
  /// </summary>
  public virtual void DoToolDown_Optical(VRMT_LeapComponents leapComponents)
  {
    DoToolDown_Core();

    // Aims along the palm normal, not a finger direction, so the hand must face the target.
    if (Physics.Raycast(leapComponents.leapHand.GetPalmPosition(), leapComponents.leapHand.GetPalmNormal().normalized,
      out hit, seekDistance, raycastsOnForDoToolDown)) {
      DoToolDownAndHit_Core(leapComponents);
    }
  }

  /// <summary>
  /// Handles setting up the tool when the button is pressed down for Keyboard/Mouse
  /// </summary>
  public virtual void DoToolDown_Mouse(VRMT_MouseComponents mouseComponents)
  {
    DoToolDown_Core();

    // Aims with the screen crosshair ray rather than the component position and forward used for
    // display.
    if (Physics.Raycast(VRMT_KeyboardMouseInput.CrosshairRay,
      out hit, seekDistance, raycastsOnForDoToolDown)) {
      DoToolDownAndHit_Core(mouseComponents);
    }
  }
  
  /// <summary>
  /// Handles setting up the tool when the button is pressed down for Gamepad
  /// </summary>
  public virtual void DoToolDown_Gamepad(VRMT_GamepadComponents gamepadComponents)
  {
    DoToolDown_Core();

    if (Physics.Raycast(gamepadComponents.Position, gamepadComponents.Forward,
      out hit, seekDistance, raycastsOnForDoToolDown)) {
      DoToolDownAndHit_Core(gamepadComponents);
    }
  }
  

  /// <summary>
  /// Only called if there is a hit during the raycast.
  /// I.e., MoveTool should handle selecting its entity.
  /// Otherwise, all is handled in the base class.
  /// </summary>
  protected virtual void DoToolAndHit_Core(VRMT_InputComponents components)
  {
  }

  /// <summary>
  /// Called every frame while the tool button is down
  /// </summary>
  protected virtual void DoTool_Core(VRMT_InputComponents components)
  {
  }

  /// <summary>
  /// Called every frame while the tool button is down for the wand
  /// </summary>
  public virtual void DoTool_Wand(VRMT_WandComponents wandComponents)
  {
    DoToolDisplay_Wand(wandComponents);
    DoTool_Core(wandComponents);

    if (Physics.Raycast(wandComponents.handTrans.position, wandComponents.handTrans.forward,
      out hit, seekDistance, raycastsOn))
    {
      DoToolAndHit_Core(wandComponents);
    }
  }
  
  public virtual void DoTool_Sixense(VRMT_SixenseHandComponents sixenseComponents)
  {
    DoTool_Wand(sixenseComponents);
  }
  
  public virtual void DoTool_VRcade(VRMT_VRcadeHandComponents vrcadeComponents)
  {
    DoTool_Wand(vrcadeComponents);
  }

  public virtual void DoTool_Optical(VRMT_LeapComponents leapComponents)
  {
    DoToolDisplay_Optical(leapComponents);
    DoTool_Core(leapComponents);

    if (Physics.Raycast(leapComponents.leapHand.GetPalmPosition(), leapComponents.leapHand.GetPalmNormal().normalized,
      out hit, seekDistance, raycastsOn))
    {
      DoToolAndHit_Core(leapComponents);
    }
  }

  public virtual void DoTool_Mouse(VRMT_MouseComponents mouseComponents)
  {
    DoToolDisplay_Mouse(mouseComponents);
    DoTool_Core(mouseComponents);

    if (Physics.Raycast(VRMT_KeyboardMouseInput.CrosshairRay,
      out hit, seekDistance, raycastsOn))
    {
      DoToolAndHit_Core(mouseComponents);
    }
  }
  
  /// <summary>
  /// Unlike the other devices this does not call the display step, so gamepad hover and reticle are
  /// not refreshed while held.
  /// </summary>
  public virtual void DoTool_Gamepad(VRMT_GamepadComponents gamepadComponents)
  {
    DoTool_Core(gamepadComponents);

    if (Physics.Raycast(gamepadComponents.Position, gamepadComponents.Forward,
      out hit, seekDistance, raycastsOn))
    {
      DoToolAndHit_Core(gamepadComponents);
    }
  }
  
  /// <summary>
  /// Handles taking down the tool when the tool button is released
  /// </summary>
  public virtual void DoToolUp()
  {
    ToolDown = false;

    if (ToolStateChanged != null)
      ToolStateChanged(this, new ToolStateChangedEventArgs() { state = State.Off });

    // Clearing the hold lets DoToolDisplay_Core resume hover highlighting on the next frame.
    selectedTrans = null;
  }

  #endregion

  #region Settings Functions
  
  /// <summary>
  /// Reflects on this object (assuming it's a tool script object), 
  /// collecting the public member field information, and for each settings panel:
  /// instantiating UI elements for each reflected member field.
  /// the appropriate field.
  /// </summary>
  public void ReflectMembersAndBuildSettingsPanels()
  {
    foreach (var _interface in VRMT_Interface.allInterfaces)
    {
      // One panel per interface, each with its own UI elements bound to the same field of this
      // tool.
      Transform toolSettingsUIGroup = VRMT_UIElement.CreateUIGroup(
                    _interface.toolSettingsPalette.transform, "Tool Options - " + name);

      // Offset relative to the model, off to the side.
      toolSettingsUIGroup.localPosition = new Vector3(0,
        -VRMT_GameController.me.uiSettings.uiGroupOffset.y,
         VRMT_GameController.me.uiSettings.uiGroupOffset.x);

      var fieldUiElementPairs = new List<FieldUiElementPair>();
      
      // Create all the UI elements for each field.
      foreach (var field in GetType().GetFields())
      {
        VRMT_UIElement uiElement = null;
        
        // Type name string compare; only bool fields become toggle buttons.
        switch (field.FieldType.ToString())
        {
        case "System.Boolean":
          uiElement = VRMT_ButtonElement.CreateToolSettingsButton(field, this, _interface);
          break;
        }
        // A '+' in the type name marks a nested type, and every nested-type field is treated as an
        // enum, whatever its actual kind.
        if (field.FieldType.ToString().Contains("+"))
        {
          uiElement = VRMT_EnumElement.CreateToolSettingsEnum(field, this, _interface);
        }
        
        if (uiElement != null)
        {
          // Set only when at least one field produced an element, so tools with only other field
          // types report no settings.
          HasSettings = true;
          fieldUiElementPairs.Add(new FieldUiElementPair(field, uiElement));
        }
      }
      
      toolSettingsPanelPerInterface[_interface] = toolSettingsUIGroup.gameObject;
      // Built hidden; OnSelected decides which panel to show.
      toolSettingsUIGroup.gameObject.SetActive(false);

      fieldUiElementPairsPerInterface[_interface] = fieldUiElementPairs;
         
      if (SettingsPanelCreated != null)
        SettingsPanelCreated(this, new SettingsPanelCreatedEventArgs() { uiGroup = toolSettingsUIGroup });
    }
  }

  public void SetExclusiveSetting(FieldInfo keepField)
  {
    // Turns off every other setting on all interfaces, so at most one setting field stays on at a
    // time.
    foreach (var fieldUiElementPairs in fieldUiElementPairsPerInterface.Values)
    {
      foreach (var fieldUi in fieldUiElementPairs)
      {
        if (fieldUi.field != keepField)
          fieldUi.SetValueOff(this);
      }
    }
  }


  /// <summary>
  /// Handles selecting this tool via a button action in the tools panel
  /// </summary>
  public static void HandleSelectToolButton(VRMT_ButtonElement button, State state)
  {
    int selectToolIdx = -1;

    try
    {
      // The button's parameter string holds the tool index; a non-numeric string is logged and
      // ignored.
      selectToolIdx = Convert.ToInt32(button.parameters);
    }
    catch (Exception exc)
    {
      Debug.LogError("Error! Unable to convert tool button param to int. {" + exc.Message + "}");
      return;
    }

    if (selectToolIdx >= 0 && button.vrmtInterface != null)
    {
      button.vrmtInterface.SetSelected(ItemType.Tool, selectToolIdx, false);
    }
  }

  /// <summary>
  /// Called when a button within the tooloptions palette is selected (currently called via reflected buttons). 
  /// 
  /// Interactionally handles the button behavior (i.e toggles on/off this setting)
  /// </summary>
  public static void HandleSelectToolSettingButton(VRMT_ButtonElement button, State state)
  {
    var field = button.reflectedField;
    var tool = button.reflectedObject;
    var _interface = button.vrmtInterface;
    
    switch (button.uiElementType)
    {
    case uiElementType.Bool:
     
      // Toggle: the field's current bool is inverted and written back to the tool instance.
      var newState = !((bool) field.GetValue(tool));
      field.SetValue(tool, newState);

      button.SetSelected(newState);

      // If we want it on, add it at the end of the list.
      if (newState)
        _interface.SelectedTool.activeSettings[_interface].Add(new FieldUiElementPair(field, button));
      // Otherwise, remove it from the list.
      else
        _interface.SelectedTool.activeSettings[_interface].Remove(new FieldUiElementPair(field, button));

      break;
    
    case uiElementType.Enum:
      
      // The parameter string carries the enum value as an integer, which is boxed as int for the
      // enum field.
      field.SetValue(tool, Convert.ToInt32(button.parameters)); 
      
      if (button.buttonGroup &&
          button.buttonGroup.lastSelectedButton)
      {
        // If we're setting an enum to a new value, make sure
        // we don't have a duplicate FieldInfo+UIElement pair
        var duplicateFieldPair = new FieldUiElementPair(
                                      button.buttonGroup.lastSelectedButton.reflectedField,
                                      button);
        // Drops the earlier entry from the same button group so the list holds one entry per enum
        // field.
        if (_interface.SelectedTool.activeSettings[_interface].Contains(duplicateFieldPair))
          _interface.SelectedTool.activeSettings[_interface].Remove(duplicateFieldPair);
      } 
      _interface.SelectedTool.activeSettings[_interface].Add(
                                      new FieldUiElementPair(field, button));
      
      button.SetSelectedInGroup();
      
      break;    
    } // switch (button.uiElementType)

    (button.reflectedObject as VRMT_Tool).SetExclusiveSetting(button.reflectedField);
  }


  /// <summary>
  /// Attempt to get the leap interface type of the active setting, set by the attribute.
  /// </summary>
  public LeapToolSettingInterface GetLeapInterfaceFromSettingAttribute(
    VRMT_Interface _interface, int activeSettingIdx)
  {
    // An empty list falls through to SingleButton; a non-empty list with an out-of-range index
    // throws.
    if (activeSettings[_interface].Count > 0)
    {
      switch (activeSettings[_interface][activeSettingIdx].uiElement.uiElementType)
      {
        case uiElementType.Bool:
          
          break;
        case uiElementType.Enum:
        
          FieldInfo field = activeSettings[_interface][activeSettingIdx].field;
          var attribute = EnumExtensions.GetAttribute<VRMT_LeapInterfaceAttribute>(
                                  (Enum) field.GetValue(this));
          if (attribute != null)
            return (attribute as VRMT_LeapInterfaceAttribute).settingType;
          break;
      }
    }
    
    // Default for bool settings, no active setting, and enum values without the attribute.
    return LeapToolSettingInterface.SingleButton;
  }

  #endregion


  /// <summary>
  /// Traverses an object and its children, changing the materials.
  /// </summary>
  private void SetMat_R(Transform t, Material mat, bool recurse = true)
  {
    // Children are done first; each transform with a renderer is added once, and a transform
    // already recorded throws on Add.
    if (recurse && t.childCount != 0)
      foreach (Transform childTrans in t)
        SetMat_R(childTrans, mat, true);

    if (t.renderer)
    {
      // Stores the material array and enabled flag so ResetPreviousMaterials can put both back.
      originalMaterials.Add(t, new VRMT_RendererData() { materials = t.renderer.sharedMaterials, rendererEnabled = t.renderer.enabled });

      // Forces hidden renderers visible so the highlight shows on every part.
      t.renderer.enabled = true;
      t.renderer.sharedMaterial = mat;

      if (t.renderer.sharedMaterials.Length > 1)
      {
        // sharedMaterials returns a copy, so the changed array has to be assigned back to take
        // effect.
        Material[] newMaterials = t.renderer.sharedMaterials;
        for (int i = 1; i < t.renderer.sharedMaterials.Length; i++)
          newMaterials[i] = mat;
        
        t.renderer.sharedMaterials = newMaterials;
      }
    }
  }

  protected void ResetPreviousMaterials()
  {
    foreach (KeyValuePair<Transform, VRMT_RendererData> entry in originalMaterials)
    {
      // Skips transforms destroyed since they were highlighted; a surviving one must still have
      // its renderer.
      if (entry.Key != null)
      {
        entry.Key.renderer.enabled = entry.Value.rendererEnabled;
        entry.Key.renderer.sharedMaterials = entry.Value.materials;
      }
    }
    // Cleared so the next highlight can record fresh originals without duplicate keys.
    originalMaterials.Clear();
  }
}

[Serializable]
public class ToolStateChangedEventArgs : EventArgs
{
  public State state;
}

[Serializable]
public class SettingsPanelCreatedEventArgs : EventArgs
{
  public Transform uiGroup;
}

public class VRMT_RendererData
{
  public Material[] materials;
  public bool rendererEnabled;
}

public class VRMT_LeapInterfaceAttribute : Attribute
{
  public LeapToolSettingInterface settingType;
  
  public VRMT_LeapInterfaceAttribute(LeapToolSettingInterface settingType)
  {
    this.settingType = settingType;
  }
}

/*
 * Builds a selectable VR menu button that finds its interface, hand controller and enclosing group
 * in the scene hierarchy when these are not assigned. It switches between two shared materials as
 * its selected state changes. CreateToolSettingsButton spawns a bool button bound by reflection to
 * one field of a tool object, then hangs an icon loaded from resources under it. Group selection
 * is handed to the parent VRMT_EnumElement.
 */
using UnityEngine;
using System.Reflection;

public class VRMT_ButtonElement : VRMT_UIElement
{
	public string action = "newButton";
	public string parameters = string.Empty;
	public string furtherParameters = string.Empty;
	public GameObject[] objectParameters;
	public bool makeClickSound = true;

	public VRMT_Interface vrmtInterface;
	[System.NonSerialized]
	public VRMT_EnumElement buttonGroup;

	public bool Selected { get; private set; }
	[System.NonSerialized]
	public VRMT_TouchTrigger touchedBy;
	
	public FieldInfo reflectedField;
	public object reflectedObject;
	[System.NonSerialized]
	public SixenseInput.Controller handController;

	private int hoverSendersCount;
	private Material normalMaterial;
	private Material selectedMaterial;

	protected virtual void Awake()
	{
		if (LayerMask.LayerToName(gameObject.layer) != "vrGUI")
		{
			Debug.LogWarning("Button '" + name + "' is not in layer vrGUI!", this);
		}

		// The hierarchy is searched only for missing references; any set in the inspector are
		// kept.
		if (vrmtInterface == null || handController == null || buttonGroup == null)
		{
			Transform parent = transform;

			// The group is taken only from the button's direct parent, never from farther
			// ancestors.
			if (buttonGroup == null && parent.parent != null)
			{
				if (parent.parent.GetComponent<VRMT_EnumElement>())
				{
					buttonGroup = parent.parent.GetComponent<VRMT_EnumElement>();
				}
			}

			// The walk starts at the button itself and climbs ancestors until both the interface
			// and the hand controller are set or the root is passed, so either may stay null.
			while (parent != null && (vrmtInterface == null || handController == null))
			{
				if (parent.GetComponent<VRMT_Interface>())
					vrmtInterface = parent.GetComponent<VRMT_Interface>();

				if (parent.GetComponent<SixenseHand>())
					handController = parent.GetComponent<SixenseHand>().m_controller;

				parent = parent.parent;
			}

		}
		
		// SetSelected reads these materials, so it only works after Awake has run.
		normalMaterial = VRMT_GameController.me.uiSettings.screenNormalMaterial;
		selectedMaterial = VRMT_GameController.me.uiSettings.screenSelectedMaterial;
	}
	
	public static VRMT_ButtonElement CreateToolSettingsButton(FieldInfo reflectedField, object reflectedObject, VRMT_Interface _interface)
	{
		Transform parent = VRMT_UIElement.CurrentGroup;
		
		// Each button goes buttonRowMargin times the returned element number down the group's up
		// axis, turned 90 degrees about its forward axis; with a margin of 0.1 and number 3 it
		// sits 0.3 units below the group.
		Transform newButton = (Instantiate(VRMT_GameController.me.staticStuff.button, parent.position + -parent.up * VRMT_GameController.me.uiSettings.buttonRowMargin * VRMT_UIElement.GetAndIncrementElementNumber(), parent.rotation * Quaternion.Euler(Vector3.forward * 90f)) as GameObject).transform;
		
		newButton.parent = parent;
		newButton.name = "Btn - " + reflectedField.Name;
		
		VRMT_ButtonElement newButtonElement = newButton.GetComponent<VRMT_ButtonElement>() ?? newButton.gameObject.AddComponent<VRMT_ButtonElement>();
		
		newButtonElement.reflectedField = reflectedField;
		newButtonElement.reflectedObject = reflectedObject;
		newButtonElement.action = "selectToolSetting";
		newButtonElement.uiElementType = global::uiElementType.Bool;
		newButtonElement.vrmtInterface = _interface;
		
		// The cast requires a bool field. For an active prefab, Awake already ran inside
		// Instantiate, so the materials this call uses are set.
		newButtonElement.SetSelected((bool)reflectedField.GetValue(reflectedObject));
		
		// Create icons
		
		GameObject settingsIcon = Resources.Load(string.Format("{0}{1}", GetResourcePath(reflectedObject), reflectedField.Name)) as GameObject;
		// When nothing loads from the object's resource path plus the field name, the shared
		// missing-settings icon is used instead.
		Transform iconPrefab = settingsIcon != null ? (Instantiate(settingsIcon, newButton.position, newButton.rotation) as GameObject).transform : (Instantiate(VRMT_GameController.me.staticStuff.missingSettingsIcon, newButton.position, newButton.rotation) as GameObject).transform;
		iconPrefab.parent = newButton;
		iconPrefab.name = reflectedField.Name + " Icon";

		return newButtonElement;
	}
	
	public void SetHovered(bool hovered)
	{
		if (hovered)
		{
			hoverSendersCount++;
		}
		else
		{
			hoverSendersCount--;
		}
	}
	
	public void SetSelected(bool selected)
	{
		Selected = selected;
		
		if (Selected)
		{
			renderer.material = selectedMaterial;
		}
		else
		{
			renderer.material = normalMaterial;
		}
	}
	
	/// <summary>
	/// Without a group this does nothing; with one, the group decides which of its buttons is
	/// selected.
	/// </summary>
	public void SetSelectedInGroup()
	{
		if (buttonGroup)
		{
			buttonGroup.SetSelectedButton(this);
		}
	}
}

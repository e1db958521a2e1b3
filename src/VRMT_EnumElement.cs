/*
 * Builds an in-world row of buttons for one enum-typed field of a settings object, found by
 * reflection, with one button per enum name. Each button gets the selectToolSetting action, its
 * index as parameters and this element as its group, so a press goes through VRMT_ButtonHandler to
 * the tool's setting handler. The row is placed at the next slot of VRMT_UIElement.CurrentGroup,
 * and the button matching the field's current value is marked selected.
 */
using UnityEngine;
using System.Reflection;

public class VRMT_EnumElement : VRMT_UIElement
{
	// Runtime stuff
	[System.NonSerialized]
	public VRMT_ButtonElement lastSelectedButton;
	
	public static VRMT_EnumElement CreateToolSettingsEnum(FieldInfo reflectedField, object reflectedObject, VRMT_Interface _interface)
	{
		float buttonMargin = VRMT_GameController.me.uiSettings.buttonMargin;
		
		GameObject buttonPrefab = VRMT_GameController.me.staticStuff.button;
		Transform uiGroup = VRMT_UIElement.CurrentGroup;
		
		// Each element drops one buttonRowMargin further down its group: with the 0.03 default,
		// element number 2 sits 0.06 below the group origin.
		Transform thisEnum = ((GameObject)MonoBehaviour.Instantiate(VRMT_GameController.me.staticStuff.enumElement,
			uiGroup.position + (uiGroup.up * -VRMT_GameController.me.uiSettings.buttonRowMargin * VRMT_UIElement.GetAndIncrementElementNumber()), uiGroup.rotation)).transform;
		
		VRMT_EnumElement enumComponent = thisEnum.GetComponent<VRMT_EnumElement>();
		if (!enumComponent) 
			enumComponent = thisEnum.gameObject.AddComponent<VRMT_EnumElement>();
		
		string[] enums = System.Enum.GetNames(reflectedField.FieldType);
		for (int i = 0; i < enums.Length; i++)
		{
			// Instantiate a copy of the button prefab
			Transform thisButton = ((GameObject)MonoBehaviour.Instantiate(buttonPrefab)).transform;
			
			// Parent and space the button offset from the group
			thisButton.parent = thisEnum;
			// Buttons run along the row's local forward axis: with the 0.028 default, button 2
			// sits 0.056 from the first.
			thisButton.localPosition = Vector3.forward * buttonMargin * i;
			thisButton.localRotation = Quaternion.Euler(Vector3.forward * 90f);
			thisButton.name = enums[i];
			
			// Set up the baller button component
			VRMT_ButtonElement buttonComponent = thisButton.GetComponent<VRMT_ButtonElement>();
			if (!buttonComponent)
				buttonComponent = thisButton.gameObject.AddComponent<VRMT_ButtonElement>();
			buttonComponent.reflectedField = reflectedField;
			buttonComponent.reflectedObject = reflectedObject;
			buttonComponent.action = "selectToolSetting";
			buttonComponent.buttonGroup = enumComponent;
			buttonComponent.parameters = i.ToString();
			buttonComponent.vrmtInterface = _interface;
			buttonComponent.uiElementType = uiElementType.Enum;
			
			// Instantiate and position tool icons
			Transform settingsIcon;
			// Icons load from Resources at "Tool settings icons/<object prefix>/<field name>/<enum
			// name>". The name None uses the shared none icon, and a missing resource falls back
			// to the missing-icon prefab with a warning.
			if (enums[i] == "None")
			{
				settingsIcon = ((GameObject)MonoBehaviour.Instantiate(VRMT_GameController.me.staticStuff.noneSettingsIcon)).transform;
			}
			else
			{
				string path = VRMT_UIElement.GetResourcePath(reflectedObject) + reflectedField.Name + "/" + enums[i];
				GameObject iconPrefab = Resources.Load(path) as GameObject;
				if (iconPrefab)
					settingsIcon = ((GameObject)MonoBehaviour.Instantiate(iconPrefab)).transform;
				else
				{
					settingsIcon = ((GameObject)MonoBehaviour.Instantiate(VRMT_GameController.me.staticStuff.missingSettingsIcon)).transform;
					Debug.LogWarning("Didn't find icon at " + path);
				}
			}
			
			
			// Position and rotation are set in world space before parenting, so they become the
			// icon's offset from its button.
			settingsIcon.position = thisButton.position + (thisButton.up * -VRMT_GameController.me.uiSettings.settingsIconElevation);
			settingsIcon.rotation = thisButton.rotation;
			settingsIcon.localScale = new Vector3(1f, -1f, 1f);
			
			settingsIcon.parent = thisButton;
			settingsIcon.name = reflectedField.Name + " Icon";
		}
		thisEnum.parent = uiGroup;
		thisEnum.name = "Enum - " + reflectedField.Name;
		
		// The field's integer value serves as a child index. It matches the button made for that
		// name only when the enum's values run 0, 1, 2… in the order GetNames returns them.
		enumComponent.SetSelectedButton((int)reflectedField.GetValue(reflectedObject));
		return enumComponent;
	}
	
	public void SetSelectedButton(int childIdx)
	{
		// Children are the buttons in creation order; a child without a button component is
		// ignored.
		VRMT_ButtonElement button = transform.GetChild(childIdx).GetComponent<VRMT_ButtonElement>();
		if (button)
			SetSelectedButton(button);
	}
	
	public void SetSelectedButton(VRMT_ButtonElement button)
	{
		if (lastSelectedButton)
			lastSelectedButton.SetSelected(false);
		
		button.SetSelected(true);
		
		lastSelectedButton = button;
	}
}

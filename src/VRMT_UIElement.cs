/*
 * Base type for generated settings UI, with shared static layout state. CreateUIGroup makes a
 * group object, sets it as CurrentGroup and restarts the element counter, and elements created
 * afterwards take their row from GetAndIncrementElementNumber. FieldUiElementPair links a
 * reflected settings field to its UI element and keeps the element's display in step when values
 * are set through it.
 */
using UnityEngine;
using System.Reflection;

public class VRMT_UIElement : MonoBehaviour
{
	public uiElementType uiElementType;
	
	private static Transform currentGroup;
	public static Transform CurrentGroup
	{
		get
		{
			// Asking for a group before any was created makes a parentless fallback group and logs
			// an error, so callers still get a transform.
			if (!currentGroup)
			{
				CreateUIGroup(null, "Null Group!");
				Debug.LogError("UI Element created without a group!! Fail!");
			}
			return currentGroup;
		}
	}
	
	private static int nElement = 0;
	
	public static Transform CreateUIGroup(Transform parent, string groupName)
	{
		Transform newGroup = (new GameObject(groupName)).transform;
		newGroup.parent = parent;
		newGroup.localPosition = Vector3.zero;
		newGroup.localRotation = Quaternion.identity;
		
		currentGroup = newGroup;
		nElement = 0;
		return newGroup;
	}
	
	public static int GetAndIncrementElementNumber()
	{
		// Post-increment: the first element in a group gets 0 and the next gets 1.
		return nElement++;
	}
	
	protected static string GetResourcePath(object reflectedObject)
	{
		// Yields "Tool settings icons/<prefix>/", where prefix is the object's ToString text up to
		// its first space, so that text must contain a space.
		return string.Format("{0}/{1}/", "Tool settings icons", reflectedObject.ToString().Substring(0, reflectedObject.ToString().IndexOf(" ")));
	}
}

public class FieldUiElementPair
{
	public FieldInfo field;
	public VRMT_UIElement uiElement;
	public uiElementType elemType;
	
	public FieldUiElementPair(FieldInfo field, VRMT_UIElement uiElement)
	{
		this.field = field;
		this.uiElement = uiElement;
		
		// A Boolean field becomes Bool. A type name containing "+" marks a nested type and is
		// treated as Enum. Any other type keeps elemType's default value.
		if (field.FieldType.ToString() == "System.Boolean")
			elemType = uiElementType.Bool;
		else if (field.FieldType.ToString().Contains("+"))
			elemType = uiElementType.Enum;
	}
	
	public void SetValue(object obj, object value)
	{
		// The UI is refreshed right after the write, so a value set through this pair shows at
		// once.
		field.SetValue(obj, value);
		UpdateElementDisplayToFieldValue(obj);
	}
	
	public void SetValueOff(object obj)
	{
		switch (elemType)
		{
			case uiElementType.Bool:
				SetValue(obj, false); break;
			case uiElementType.Enum:
				SetValue(obj, 0); break;
			default:
				Debug.LogError(string.Format("UI element type undefined for field {0} / elem {1}", field.Name, uiElement.name), uiElement);
				return;
		}
	}
	
	public void UpdateElementDisplayToFieldValue(object obj)
	{
		switch (elemType)
		{
			case uiElementType.Bool:
				(uiElement as VRMT_ButtonElement).SetSelected((bool)field.GetValue(obj)); break;
			case uiElementType.Enum:
				(uiElement as VRMT_EnumElement).SetSelectedButton((int)field.GetValue(obj)); break;
			default:
				VRMT_WorldConsole.Log(string.Format("UI element type undefined for field {0} / elem {1}", field.Name, uiElement.name), uiElement, VRMT_WorldConsole.LogType.Log);
				return;
		}
	}
}

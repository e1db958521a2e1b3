using UnityEngine;

/// <summary>
/// Prefabs that scripts instantiate at run time.
/// </summary>
[System.Serializable]
public class VRMT_StaticStuff
{
	public GameObject spanPointPrefab;
	public GameObject wallColliderBase;
	public GameObject button;
	public GameObject enumElement;
	public GameObject missingSettingsIcon;
	public GameObject noneSettingsIcon;
	public GameObject leapForwardButton;
	public GameObject helperArrow;
}

/*
 * UI tuning values edited in the inspector and read through VRMT_GameController.me.uiSettings. The
 * initializers are starting values that serialized scene data can override.
 */
using UnityEngine;

[System.Serializable]
public class VRMT_UISettings
{
	public Material selectedMaterial;
	public Material screenSelectedMaterial;
	public Material screenNormalMaterial;
	
	public GameObject slideButtonPrefab;
	
	public int defaultTool = 2;
	public int defaultProp = 1;
	public Vector2 uiGroupOffset = Vector2.zero;
	public float delayBetweenButtonPresses = 0.1f;
	public float buttonMargin = 0.028f;
	public float buttonRowMargin = 0.03f;
	public float settingsIconElevation = 0.001f;
	public float propIconScaleNumerator = 0.05f;
}

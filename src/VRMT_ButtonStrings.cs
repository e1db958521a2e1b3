/*
 * Holds the identifier string for each button action as a compile-time constant, so code refers to
 * an action by a checked name rather than a repeated literal. All values shown are distinct.
 */
using UnityEngine;

/// <summary>
///   <para>Names of all the VRMT_ButtonMessages.</para>
/// </summary>
public class VRMT_ButtonStrings
{
	public const string Action_TogglePalette = "togglePalette";

	public const string Action_ChangePage = "changePage";

	/// <summary>
	/// Here the value puts the noun first, "propSelect" not "selectProp", as does
	/// Action_SelectTool's "toolSelect"; a literal written to match must follow the value, not the
	/// constant's name.
	/// </summary>
	public const string Action_SelectProp = "propSelect";

	public const string Action_SelectTool = "toolSelect";

	public const string Action_SelectToolSetting = "selectToolSetting";

	public const string Action_SelectArtpack = "selectArtpack";

	public const string Action_SelectAvatar = "selectAvatar";

	public const string Action_ToggleSaveOnQuit = "toggleSaveOnQuit";

	public const string Action_SaveScene = "saveScene";

	public const string Action_LoadScene = "loadScene";

	public const string Action_ToggleFlyWalk = "toggleFlyWalk";

	public const string Action_ToggleTutorial = "toggleTutorial";

	public const string Action_ResetDemo = "resetDemo";

	public const string Action_ToggleTerrain = "toggleTerrain";

	public const string Action_IncrementShadowSetting = "incrementShadowSetting";

	public const string Action_ToggleInvertFlyingY = "toggleInvertFlyingY";

	public const string Action_DoTool = "doTool";

	public const string Action_SetLeapDoMethod = "setLeapDoMethod";

	public const string Action_ChangePropPage = "changePropPage";

	public const string Action_TurnAvatar = "turnAvatar";

	public const string Action_ToggleGridSnapping = "toggleGridSnapping";
}

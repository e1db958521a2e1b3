/*
 * Singleton that holds the in-world menu objects and keeps what they show in line with settings
 * stored elsewhere. Each Update or Set method reads one setting and activates the matching label
 * or highlights the matching button while hiding the others. The settings include tutorial
 * visibility, shadow mode, inverted flying, save state, Leap input method and grid snapping. Awake
 * starts with both palettes closed and only the first options page shown.
 */
using UnityEngine;

public class VRMT_UIController : MonoBehaviour
{
	public GameObject artpackPalette;
	public GameObject tutorialAndHelpers;
	public GameObject optionsPalette;
	public GameObject[] optionsPages;
	
	public GameObject flyWalkButton;
	
	// Text that shifts is parented to the UI element
	public GameObject flyText;
	public GameObject walkText;
	public GameObject hideTutText;
	public GameObject showTutText;
	public GameObject noShadowsText;
	public GameObject hardShadowsText;
	public GameObject softShadowsText;
	public GameObject yesInvertFlying;
	public GameObject noInvertFlying;
	public GameObject saveScene;
	public GameObject alreadySaved;
	public MeshRenderer leapMakeFist;
	public MeshRenderer leapPushButton;
	public MeshRenderer leapHandButton;
	public GameObject gridSnapOn;
	public GameObject gridSnapOff;
	
	static Material buttonSelectedMat;
	static Material buttonNormalMat;
	
	public static VRMT_UIController me;
	
	void Awake()
	{
		me = this;
		
		// Palettes are hidden directly on their GameObjects, not through VRMT_UIPalette, so they
		// aren't entered in the open-palette list.
		artpackPalette.SetActive(false);
		optionsPalette.SetActive(false);
		for (int i = 0; i < optionsPages.Length; i++)
		{
			optionsPages[i].SetActive(i == 0);
		}
		
		// Reads VRMT_GameController.me, so that controller's Awake must already have run.
		buttonSelectedMat = VRMT_GameController.me.uiSettings.screenSelectedMaterial;
		buttonNormalMat = VRMT_GameController.me.uiSettings.screenNormalMaterial;
	}
	
	/// <summary>
	/// Closes options as its toggle does: through the palette, showing the floating interface again
	/// unless both Hydra controllers are in use.
	/// </summary>
	public static void CloseOptionsPalette()
	{
		me.optionsPalette.GetComponent<VRMT_UIPalette>().SetActive(false);
		if (VRMT_FloatingInterface.me)
			VRMT_FloatingInterface.me.gameObject.SetActive(!VRMT_GameController.HydraConnectedAndInitialized);
	}
	
	public static void SetFlyWalkButtonText(bool showFly)
	{
		me.flyText.SetActive(showFly);
		me.walkText.SetActive(!showFly);
	}
	
	public static void UpdateTutorialVisibility()
	{
		me.hideTutText.SetActive(VRMT_DemoSequence.ShowingTutorial);
		me.showTutText.SetActive(!VRMT_DemoSequence.ShowingTutorial);
		me.tutorialAndHelpers.SetActive(VRMT_DemoSequence.ShowingTutorial);
	}
	
	public static void UpdateShadowSetting()
	{
		me.noShadowsText.SetActive(VRMT_GraphicsSettings.ShadowSetting == ShadowSetting.None);
		me.hardShadowsText.SetActive(VRMT_GraphicsSettings.ShadowSetting == ShadowSetting.Hard);
		me.softShadowsText.SetActive(VRMT_GraphicsSettings.ShadowSetting == ShadowSetting.Soft);
	}
	
	public static void UpdateInvertVerticalControl()
	{
		me.yesInvertFlying.SetActive(VRMT_FlyingControls.InvertVerticalControl);
		me.noInvertFlying.SetActive(!VRMT_FlyingControls.InvertVerticalControl);
	}
	
	public static void UpdatedSceneSaved()
	{
		// Shows the save button while there are unsaved changes and the already-saved label
		// otherwise.
		me.saveScene.SetActive(!VRMT_EntitySaveLoad.AllChangesSaved);
		me.alreadySaved.SetActive(VRMT_EntitySaveLoad.AllChangesSaved);
	}
	
	public static void UpdateLeapDoMethod()
	{
		// Only the button for the current method gets the selected material. A method matching
		// none of the three leaves all of them normal.
		me.leapMakeFist.sharedMaterial = VRMT_LeapInput.leapDoMethod == LeapDoMethod.FistThreshold ? buttonSelectedMat : buttonNormalMat;
		me.leapPushButton.sharedMaterial = VRMT_LeapInput.leapDoMethod == LeapDoMethod.PushButton ? buttonSelectedMat : buttonNormalMat;
		me.leapHandButton.sharedMaterial = VRMT_LeapInput.leapDoMethod == LeapDoMethod.HandButton ? buttonSelectedMat : buttonNormalMat;
	}
	
	public static void UpdateGridSnapping()
	{
		me.gridSnapOn.SetActive(VRMT_Snapping.SnapToGrid);
		me.gridSnapOff.SetActive(!VRMT_Snapping.SnapToGrid);
	}
}

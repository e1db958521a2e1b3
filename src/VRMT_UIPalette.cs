/*
 * Tracks open palettes in a static list so they can be hidden and shown together. Opening a
 * palette adds it and, if palettes are hidden, unhides them all; closing one removes it.
 * ToggleAllPalettesHidden changes the visibility of every listed palette without changing the
 * list, and toggles the floating interface's settings button.
 */
using UnityEngine;
using System.Collections.Generic;

public class VRMT_UIPalette : MonoBehaviour
{
	static List<VRMT_UIPalette> allOpenPalettes = new List<VRMT_UIPalette>();
	
	GameObject lastExclusivelyActiveGO;
	
	#region PALETTES
	/// <summary>
	/// Starts true, so opening the first palette flips it and shows every listed palette.
	/// </summary>
	static bool allPalettesHidden = true;
	void SetActive(bool active, bool fromHide)
	{
		gameObject.SetActive(active);
		
		// Visibility changes from ToggleAllPalettesHidden leave the list alone, so hidden palettes
		// come back on the next toggle.
		if (fromHide)
			return;
		
		if (active)
		{
			allOpenPalettes.Add(this);
			if (allPalettesHidden)
				ToggleAllPalettesHidden();
		}
		else
		{
			allOpenPalettes.Remove(this);
		}
	}
	
	public void SetActive(bool active)
	{
		SetActive(active, false);
	}
	
	public static void ToggleAllPalettesHidden()
	{
		allPalettesHidden = !allPalettesHidden;
		foreach (VRMT_UIPalette palette in allOpenPalettes)
		{
			palette.SetActive(!allPalettesHidden, true);
		}
		VRMT_FloatingInterface.SetSettingsButtonActive(!allPalettesHidden);
	}
	#endregion
	
	/// <summary>
	/// Only the object most recently set this way stays active. Passing the current one again
	/// leaves it active.
	/// </summary>
	public void SetExclusiveActiveObject(GameObject go)
	{
		if (lastExclusivelyActiveGO)
			lastExclusivelyActiveGO.SetActive(false);
		
		lastExclusivelyActiveGO = go;
		go.SetActive(true);
	}
}

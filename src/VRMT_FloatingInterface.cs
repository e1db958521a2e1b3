/*
 * Keeps the most recently awakened floating interface in static fields so other code can move it
 * onto an anchor and show or hide its tool settings button; both calls do nothing until Awake has
 * run.
 */
using UnityEngine;

public class VRMT_FloatingInterface : VRMT_Interface
{
	public GameObject leapTurnArrows;
	public static VRMT_FloatingInterface me;
	private static Transform interfaceTrans;

	protected override void Awake()
	{
		base.Awake();

		me = this;

		interfaceTrans = transform;
	}

	/// <summary>
	/// Anchors the interface to the given anchor.
	/// </summary>
	public static void AnchorTo(Transform anchor)
	{
		if (!interfaceTrans)
		{
			return;
		}

		interfaceTrans.position = anchor.position;
		interfaceTrans.rotation = anchor.rotation;
	}

	public static void SetSettingsButtonActive(bool active)
	{
		if (!me)
		{
			return;
		}

		if (me.SelectedTool.HasSettings)
		{
			me.showToolSettingsButton.SetActive(active);
		}
	}
}

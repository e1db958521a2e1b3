/*
 * Button bound to a Leap hand: when leapHand is unset, Awake takes the first HandModel on this
 * object or its ancestors.
 */
using UnityEngine;

public class VRMT_LeapButtonElement : VRMT_ButtonElement
{
	public HandModel leapHand;
	public bool onlyTriggerOnPalm;
	
	protected override void Awake()
	{
		base.Awake();
		
		if (!leapHand)
			for (Transform trans = transform; trans != null; trans = trans.parent)
		{
			leapHand = trans.GetComponent<HandModel>();
			if (leapHand)
				break;
		}
	}
}

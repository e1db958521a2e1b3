using UnityEngine;

/// <summary>
/// TouchTrigger that actually also handles grip buttons
/// </summary>
public class VRMT_TouchTrigger : MonoBehaviour {
	/// <summary>
	/// Whether tool settings stack for this trigger; the Leap and wand subclasses turn it off.
	/// </summary>
	public virtual bool ToolSettingsStack { get { return true; } }
}

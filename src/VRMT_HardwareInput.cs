/*
 * Base for input behaviours, holding the last hovered button and a reusable raycast hit.
 */
using UnityEngine;

public class VRMT_HardwareInput : MonoBehaviour {
	protected VRMT_ButtonElement lastButton;
	protected RaycastHit hit;
}

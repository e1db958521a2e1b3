/*
 * Declares an empty component with no fields or behavior.
 */
using UnityEngine;

public class VRMT_HydraInputModule : MonoBehaviour {
}

/*
 * Input components that add nothing to the base defaults.
 */
using UnityEngine;

public class VRMT_OpticalComponents : VRMT_InputComponents {

}

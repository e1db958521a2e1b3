/*
 * Wand components for VRcade hands, adding nothing to the wand pose.
 */
using UnityEngine;

public class VRMT_VRcadeHandComponents : VRMT_WandComponents { }

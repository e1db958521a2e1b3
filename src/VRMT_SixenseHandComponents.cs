/*
 * Wand components that also carry the Sixense controller for their hand.
 */
using UnityEngine;

public class VRMT_SixenseHandComponents : VRMT_WandComponents {
    public SixenseInput.Controller handController;
}

/*
 * Passes UpdateConstraint on to a VRMT_CenterBetweenTargets, so it can be driven as a
 * VRMT_ConstraintListener.
 */
using UnityEngine;

public class VRMT_UpdateCenterBetweenTargets : VRMT_ConstraintListener
{
    public VRMT_CenterBetweenTargets constraint;

    public override void UpdateConstraint()
    {
        base.UpdateConstraint();
        constraint.UpdateConstraint();
    }
}

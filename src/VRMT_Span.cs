/*
 * Treats this object as a segment along its forward axis whose length is its Z scale. It moves the
 * start span point and its next point to the two ends, then refreshes the spans touching them.
 */
using UnityEngine;

public class VRMT_Span : VRMT_ConstraintListener
{
    public VRMT_SpanPointEntity startEntity;

    public override void UpdateConstraint()
    {
        base.UpdateConstraint();
        // Example: Z scale 4 gives 2, putting the ends 2 units behind and ahead of the centre.
        float num = base.transform.localScale.z / 2f;
        startEntity.transform.position = base.transform.position - base.transform.forward * num;
        startEntity.next.transform.position = base.transform.position + base.transform.forward * num;
        startEntity.UpdateSpan(true, false);
        // Neighbouring spans are refreshed only when a neighbour exists on that side.
        if ((bool)startEntity.prev)
        {
            startEntity.prev.UpdateSpan(true, false);
        }
        if ((bool)startEntity.next.next)
        {
            startEntity.next.UpdateSpan(true, false);
        }
    }
}

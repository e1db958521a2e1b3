/*
 * Base whose empty virtual UpdateConstraint subclasses override to reapply their constraint.
 */
using UnityEngine;

public class VRMT_ConstraintListener : MonoBehaviour
{
    public virtual void UpdateConstraint()
    {
    }
}

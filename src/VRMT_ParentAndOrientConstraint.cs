/*
 * Each frame places this object at an offset given in the target's local axes, then turns it to
 * face away from the target.
 */
using UnityEngine;

public class VRMT_ParentAndOrientConstraint : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    [SerializeField]
    private Vector3 offset;

    [SerializeField]
    private bool doXZOrient = true;

    private void Update()
    {
        base.transform.position = target.position + target.right * offset.x + target.up * offset.y + target.forward * offset.z;
        if (doXZOrient)
        {
            // With doXZOrient on, it takes the full look rotation, tilting with height.
            base.transform.rotation = Quaternion.LookRotation(base.transform.position - target.position);
        }
        else
        {
            // Keeps only the yaw of that direction, so the object stays level.
            base.transform.rotation = Quaternion.Euler(Vector3.up * Quaternion.LookRotation(base.transform.position - target.position).eulerAngles.y);
        }
    }
}

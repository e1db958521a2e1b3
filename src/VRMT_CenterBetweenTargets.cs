/*
 * Each UpdateConstraint call moves this object's X to the midpoint of the two targets' X, keeping
 * its own Y and Z.
 */
using UnityEngine;

public class VRMT_CenterBetweenTargets : MonoBehaviour
{
    public Transform target1;
    public Transform target2;

    public void UpdateConstraint()
    {
        Vector3 position = base.transform.position;
        base.transform.position = new Vector3(Vector3.Lerp(target1.position, target2.position, 0.5f).x, position.y, position.z);
    }
}

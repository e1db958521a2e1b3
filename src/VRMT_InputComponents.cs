/*
 * Base pose and target interface handed to tools; defaults are origin, world forward, identity
 * rotation, and always valid.
 */
using UnityEngine;

public class VRMT_InputComponents {
    public VRMT_Interface _interface;

    public virtual bool Valid { get { return true; } }

    public virtual Vector3 Position { get { return Vector3.zero; } }
    public virtual Vector3 Forward { get { return Vector3.forward; } }
    public virtual Quaternion Rotation { get { return Quaternion.identity; } }
}

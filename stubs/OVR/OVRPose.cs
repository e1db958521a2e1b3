// Stand-in for the Oculus Unity integration: a tracked pose.
using UnityEngine;

public struct OVRPose {
	public Vector3 position;
	public Quaternion orientation;
}

// Stand-in for the Oculus Unity integration: the headset display, whose head pose the host sets; poses are read relative to the last recentre.
using UnityEngine;

public class OVRDisplay {
	public event System.Action RecenteredPose;

	Vector3 position = Vector3.zero;
	Quaternion orientation = Quaternion.identity;
	Vector3 centerPosition = Vector3.zero;
	Quaternion centerOrientation = Quaternion.identity;

	public void SetHeadPose(Vector3 position, Quaternion orientation) {
		this.position = position;
		this.orientation = orientation;
	}

	public OVRPose GetHeadPose(double predictionTime = 0d) {
		return new OVRPose { position = position - centerPosition, orientation = Quaternion.Inverse(centerOrientation) * orientation };
	}

	// Makes the current head pose the zero pose.
	public void RecenterPose() {
		centerPosition = position;
		centerOrientation = orientation;
		if (RecenteredPose != null) RecenteredPose();
	}
}

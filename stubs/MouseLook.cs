// Stand-in for the MouseLook script of Unity's Standard Assets: while enabled, turns its transform by the mouse (yaw about up, pitch about right).
using UnityEngine;

public class MouseLook : MonoBehaviour {
	const float Sensitivity = 15f;

	void Update() {
		transform.rotation = Quaternion.Euler(0f, Input.GetAxis("Mouse X") * Sensitivity, 0f) * transform.rotation * Quaternion.Euler(-Input.GetAxis("Mouse Y") * Sensitivity, 0f, 0f);
	}
}

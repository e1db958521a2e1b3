// Stand-in for the MouseLook script of Unity's Standard Assets: while enabled, turns its transform by the mouse (yaw about up, pitch about right).
using UnityEngine;

public class MouseLook : MonoBehaviour {
	public float sensitivity = 15f;

	void Update() {
		transform.rotation = Quaternion.Euler(0f, Input.GetAxis("Mouse X") * sensitivity, 0f) * transform.rotation * Quaternion.Euler(-Input.GetAxis("Mouse Y") * sensitivity, 0f, 0f);
	}
}

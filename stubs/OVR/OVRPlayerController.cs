// Stand-in for the Oculus Unity integration: the player controller, as modified by the project to apply its turn amount:
// while enabled, with a headset in use and yaw enabled, it turns the player about up by VRMT_Player.rotationAmount each frame.
using UnityEngine;

public class OVRPlayerController : MonoBehaviour {
	bool skipMouseRotation;

	public void SetSkipMouseRotation(bool skip) { skipMouseRotation = skip; }

	void Update() {
		if (VRMT_GameController.VrActive && VRMT_GameController.PlayerYawEnabled)
			transform.Rotate(Vector3.up, VRMT_Player.rotationAmount);
	}
}

// Stand-in for the Oculus Unity integration: the player controller, as modified by the project to apply its turn amount:
// while enabled, with a headset in use and yaw enabled, it turns the player about up by VRMT_Player.rotationAmount each frame.
// Like the real one, whose character controller falls under gravity, it keeps the player on the ground below it.
using UnityEngine;

public class OVRPlayerController : MonoBehaviour {
	const float FallSpeed = 10f;

	// It turns by no mouse, so there is nothing to skip.
	public void SetSkipMouseRotation(bool skip) { }

	void Update() {
		if (VRMT_GameController.VrActive && VRMT_GameController.PlayerYawEnabled)
			transform.Rotate(Vector3.up, VRMT_Player.rotationAmount);

		CharacterController character = GetComponent<CharacterController>();
		RaycastHit hit;
		if (character.enabled && Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, VRMT_Layers.TerrainMask | VRMT_Layers.WaterMask)) {
			float gap = hit.distance - character.height / 2f;
			if (gap > 0f)
				transform.position += Vector3.down * Mathf.Min(gap, FallSpeed * Time.deltaTime);
		}
	}
}

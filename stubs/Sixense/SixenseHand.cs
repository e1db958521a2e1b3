// Stand-in for the Sixense (Razer Hydra) Unity plugin: a hand object that binds its controller once the device reports it and follows its pose.
using UnityEngine;

public class SixenseHand : MonoBehaviour {
	public SixenseHands m_hand;
	public SixenseInput.Controller m_controller;

	void Update() {
		if (m_controller == null) m_controller = SixenseInput.GetController(m_hand);
		if (m_controller == null) return;
		transform.localPosition = m_controller.Position;
		transform.localRotation = m_controller.Rotation;
	}
}

// Stand-in for the Leap Motion Unity assets: makes a hand model for each hand the device reports, updates it every frame, and destroys it when the hand goes.
// The host reports hands through HandController.main.SetHand/RemoveHand.
using UnityEngine;

public class HandController : MonoBehaviour {
	public HandModel leftGraphicsModel;
	public HandModel rightGraphicsModel;
	public HandModel leftPhysicsModel;
	public HandModel rightPhysicsModel;

	public static HandController main;

	Leap.Hand leftHand, rightHand;
	HandModel leftGraphics, rightGraphics, leftPhysics, rightPhysics;

	void Awake() { main = this; }

	public void SetHand(bool left, Leap.Hand hand) {
		if (left) leftHand = hand; else rightHand = hand;
	}

	public void RemoveHand(bool left) { SetHand(left, null); }

	void Update() {
		UpdateModel(leftHand, leftGraphicsModel, ref leftGraphics);
		UpdateModel(leftHand, leftPhysicsModel, ref leftPhysics);
		UpdateModel(rightHand, rightGraphicsModel, ref rightGraphics);
		UpdateModel(rightHand, rightPhysicsModel, ref rightPhysics);
	}

	void UpdateModel(Leap.Hand hand, HandModel prefab, ref HandModel model) {
		if (hand == null) {
			if (model != null) Destroy(model.gameObject);
			model = null;
			return;
		}
		if (prefab == null) return;
		if (model == null) {
			GameObject go = UnityEngine.Object.Instantiate(prefab.gameObject) as GameObject;
			go.transform.parent = transform;
			go.SetActive(true);
			model = go.GetComponent<HandModel>();
			model.SetController(this);
			model.SetLeapHand(hand);
			model.InitHand();
		}
		model.SetLeapHand(hand);
		model.UpdateHand();
	}
}


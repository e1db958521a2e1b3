// Stand-in for the Leap Motion Unity assets: a hand model that places its transform at the palm.
public class SkeletalHand : HandModel {
	public override void InitHand() { PlaceAtPalm(); }

	public override void UpdateHand() { PlaceAtPalm(); }

	void PlaceAtPalm() {
		transform.position = GetPalmPosition();
		transform.rotation = GetPalmRotation();
	}
}

// Stand-in for the Leap Motion Unity assets: the physics hand model, placed at the palm like SkeletalHand.
public class RigidHand : SkeletalHand {
}

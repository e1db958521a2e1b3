// Stand-in for the Leap Motion SDK: one tracked hand, whose data the host sets (palm pose in the hand controller's local space).
using UnityEngine;

namespace Leap {
	public class Hand {
		public float SphereRadius { get; set; }
		public Vector3 PalmPosition { get; set; }
		public Vector3 PalmNormal { get; set; }
		public Quaternion PalmRotation { get; set; }

		public Hand() {
			SphereRadius = 100f;
			PalmNormal = Vector3.down;
			PalmRotation = Quaternion.identity;
		}
	}
}

// Stand-in for the Oculus Unity integration: the manager that holds the headset display (made statically, so it exists before any Awake).
using UnityEngine;

public class OVRManager : MonoBehaviour {
	static readonly OVRDisplay displayInstance = new OVRDisplay();
	public static OVRDisplay display { get { return displayInstance; } }
}

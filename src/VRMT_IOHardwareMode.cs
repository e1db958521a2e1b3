using UnityEngine;

/// <summary>
/// One input/output mode, named after it ("Rift", "Hydra", "Leap", "Keyboard / Mouse",
/// "Non-VR Camera"); its objects are active while it is enabled.
/// </summary>
public class VRMT_IOHardwareMode : MonoBehaviour
{
	public GameObject[] modeObjects;

	public void UpdateModeActive()
	{
		foreach (GameObject go in modeObjects)
			go.SetActive(enabled);
	}
}

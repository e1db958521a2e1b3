/*
 * Cycles the main light's shadow mode through ShadowSetting, wrapping back to None after the last
 * value. me is set in Start, so it must run before any increment. The enum is cast by number to
 * LightShadows.
 */
using UnityEngine;

public class VRMT_GraphicsSettings : MonoBehaviour {

	static VRMT_GraphicsSettings me;

	public Light mainLight;

	public static ShadowSetting ShadowSetting {
		get;
		private set;
	}

	void Start () {
		me = this;
	}

	public static void IncrementShadowSetting () {
		ShadowSetting = (ShadowSetting)((int)ShadowSetting + 1);
		// Past the last declared value, it wraps to None.
		if ((int)ShadowSetting >= System.Enum.GetNames(typeof(ShadowSetting)).Length) {
			ShadowSetting = ShadowSetting.None;
		}
		VRMT_UIController.UpdateShadowSetting();
		me.mainLight.shadows = (LightShadows)ShadowSetting;
	}

}

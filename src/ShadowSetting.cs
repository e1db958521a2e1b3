/// <summary>
/// Same order as LightShadows, which it is cast to.
/// </summary>
public enum ShadowSetting {
	None,
	Hard,
	Soft
}

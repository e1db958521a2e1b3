/// <summary>
/// Three values numbered 0 to 2: None, which is the default, then VR and ScreenAndMouse.
/// </summary>
public enum IOModeShortcut {
	None,
	VR,
	ScreenAndMouse
}

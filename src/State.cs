/// <summary>
/// On comes first, so it is 0 and the default; then Off and INVALID.
/// </summary>
public enum State {
	On,
	Off,
	INVALID
}

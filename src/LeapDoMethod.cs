/// <summary>
/// Buttons send the value as a number in their parameters.
/// </summary>
public enum LeapDoMethod {
	Poke,
	FistThreshold,
	PushButton,
	HandButton,
	DropTool
}

/// <summary>
/// Names no values at all, though any int can still be cast to it.
/// </summary>
public enum LeapToolInterface {
}

/// <summary>
/// Undefined comes first, so it is 0 and the default; then Bool and Enum.
/// </summary>
public enum uiElementType {
	Undefined,
	Bool,
	Enum
}

/// <summary>
/// Two kinds: Prop is 0 and the default, Tool is 1.
/// </summary>
public enum ItemType {
	Prop,
	Tool
}

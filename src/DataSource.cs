/// <summary>
/// Two values: LocalFile is 0 and the default, PlayerPrefs is 1.
/// </summary>
public enum DataSource {
	LocalFile,
	PlayerPrefs
}

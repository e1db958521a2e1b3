/// <summary>
/// Two values: SingleButton is 0 and the default, Joystick3D is 1.
/// </summary>
public enum LeapToolSettingInterface {
	SingleButton,
	Joystick3D
}

/// <summary>
/// Two values; Horizontal is zero, so it is the default for any unset field.
/// </summary>
public enum WallOrientation
{
	Horizontal, Vertical
}

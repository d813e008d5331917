/// <summary>
/// Three values; None is zero, so it is the default for any unset field.
/// </summary>
public enum WallInnerAngle
{
	None, Start, End
}

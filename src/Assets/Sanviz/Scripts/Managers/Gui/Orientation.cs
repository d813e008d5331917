/// <summary>
/// Two orientations, Horizontal (0) and Vertical (1); unlike LayoutOrientation, it has no None
/// member.
/// </summary>
public enum Orientation
{
	Horizontal, Vertical
}

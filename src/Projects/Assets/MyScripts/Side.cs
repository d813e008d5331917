/// <summary>
/// Five sides valued 0 to 4, with Left first and Front last.
/// </summary>
public enum Side
{
	Left, Up, Right, Down, Front
}

/// <summary>
/// Room kinds; None is 0, and WallSize rebuilds floors only for Bathroom.
/// </summary>
public enum RoomMode
{
	None, Bathroom, Kitchen
}

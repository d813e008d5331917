/// <summary>
/// Seven wall selections for RoomCreator.GetWalls; WallSize asks for Walls, and All is 0.
/// </summary>
public enum GetWallsMode
{
	All, Walls, Floor, Mini, WallsPlusMini, FloorPlusMini, AllPlusMini
}

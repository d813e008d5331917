/// <summary>
/// Seven tile roles: None (0), two face kinds, floor, decor and two border directions.
/// </summary>
public enum TileType
{
	None, Face_01, Face_02, Floor, Decor, HorizontalBorder, VerticalBorder
}

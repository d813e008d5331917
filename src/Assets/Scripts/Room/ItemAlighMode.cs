/// <summary>
/// Four ways of aligning a room item; Wall is the zero value.
/// </summary>
public enum ItemAlighMode
{
	Wall, Corner, Auto, FreeFloor
}

/// <summary>
/// Four printable page kinds valued 0 to 3, WallsAndFloor first.
/// </summary>
public enum PageForPrintType
{
	WallsAndFloor, Panoram, Budget, Boxes
}

/// <summary>
/// Thirteen context menu commands for tiles and wall layouts, listed in alphabetical order.
/// </summary>
public enum ContextMenuEntry
{
	DeleteTile, EditWallLayout, FillColumn, FillRow, FillRowAllWalls, FillWall, HideWall, MoveRow, ResetLayoutToClear, ResetLayoutToStandart, RotateTile, SetIntervals, TurnLayoutOrientation
}

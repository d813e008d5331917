/// <summary>
/// Two budget item kinds; Tile is zero and thus the default.
/// </summary>
public enum BudgetItemType
{
	Tile, Also
}

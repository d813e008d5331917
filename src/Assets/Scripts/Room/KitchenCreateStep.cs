/// <summary>
/// Two kitchen creation steps: DrawWalls is 0 and TuneWalls is 1.
/// </summary>
public enum KitchenCreateStep
{
	DrawWalls, TuneWalls
}

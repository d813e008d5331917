/// <summary>
/// Three side border values: None (0), LeftRight and BottomTop.
/// </summary>
public enum SideBorderDummy
{
	None, LeftRight, BottomTop
}

/// <summary>
/// Seven kinds valued 0 to 6; Face is zero, the default.
/// </summary>
public enum TicType
{
	Face, Floor, Decor, Border, Other, DummyBorder, BorderRow
}

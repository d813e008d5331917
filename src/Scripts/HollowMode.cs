/// <summary>
/// Two values, In and Out; Cut shares Out's value, so Cut and Out compare equal.
/// </summary>
public enum HollowMode
{
	In, Out, Cut = Out
}

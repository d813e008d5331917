/// <summary>
/// Three wall positions valued 0, 1 and 2 in declared order.
/// </summary>
public enum WallOrder
{
	Start, Middle, End
}

/// <summary>
/// Thirteen units, valued 0 to 12 in declared order; m is the default.
/// </summary>
public enum Units
{
	m, cm, mm, sqm, pcs, box, kg, l, ft, inch, sqft, lb, gal
}

/// <summary>
/// Four glue bases as named values; Mineral is the zero value an unset field holds.
/// </summary>
public enum GlueBasis
{
	Mineral, Synth, Wood, Custom
}

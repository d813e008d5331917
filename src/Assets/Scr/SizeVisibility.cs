/// <summary>
/// Four visibility modes for sizes; Full is the zero value an unset field holds.
/// </summary>
public enum SizeVisibility
{
	Full, None, OnlyOut, WithoutOut
}

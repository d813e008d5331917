/// <summary>
/// Five kinds of virtual keyboard; Standart is the zero value an unset field holds.
/// </summary>
public enum VirtualKeyboardType
{
	Standart, Numbers, Letters, Text, MoveTileRow
}

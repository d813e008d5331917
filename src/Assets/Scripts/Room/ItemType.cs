/// <summary>
/// Sixteen kinds of room item; None is 0, with Door and Window right after it.
/// </summary>
public enum ItemType
{
	None, Door, Window, Bath, Shower, Toilet, Sink, Washing, Furniture, Stand, Mirror, Towel, Box, HorizontalBox, Decor, Other
}

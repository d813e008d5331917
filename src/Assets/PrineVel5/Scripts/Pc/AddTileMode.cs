/// <summary>
/// Ways of adding a tile; None, the zero value, is what CollectionEditor.addTileMode starts with.
/// </summary>
public enum AddTileMode
{
	None, File, Photo, Web, Install
}

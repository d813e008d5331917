/// <summary>
/// Two gloss modes; Mat is zero, so an unset field is Mat.
/// </summary>
public enum TileGlossMode
{
	Mat, Gloss
}

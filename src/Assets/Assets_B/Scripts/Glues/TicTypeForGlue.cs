/// <summary>
/// Two tile materials, Ceramic (0) and Granite (1); an unset field holds Ceramic.
/// </summary>
public enum TicTypeForGlue
{
	Ceramic, Granite
}

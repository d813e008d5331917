/// <summary>
/// Two wall thicknesses; Gypsung is an alias of Slim, so both equal 1.
/// </summary>
public enum WallThickness
{
	Standart, Slim, Gypsung = Slim
}

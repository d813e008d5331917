public enum TicLightness
{
	None, Light, Dark, First
}

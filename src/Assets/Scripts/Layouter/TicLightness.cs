public enum TicLightness
{
	None, Light, Dark, First = None // бордюр без светлоты берётся первым
}

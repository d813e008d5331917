public enum NormalMapsLoadingMode
{
	None, Resources, WWW
}

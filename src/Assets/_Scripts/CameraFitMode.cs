/// <summary>
/// Two fit modes; Horizontal is zero, so it is the default.
/// </summary>
public enum CameraFitMode
{
	Horizontal, Vertical
}

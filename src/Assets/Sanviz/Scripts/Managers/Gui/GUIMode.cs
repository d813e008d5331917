/// <summary>
/// Fourteen interface modes; Online is value 0, so an unset field holds it.
/// </summary>
public enum GUIMode
{
	Online, PC, Tablet, Mobile, Terminal, Desktop, DesktopRoom, Offline, OfflineX64, VR, Non, Mobile_Learntip, Manager, Editor
}

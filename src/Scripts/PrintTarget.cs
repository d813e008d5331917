/// <summary>
/// Three print targets valued 0 to 2; Print is the default.
/// </summary>
public enum PrintTarget
{
	Print, File, Mail
}

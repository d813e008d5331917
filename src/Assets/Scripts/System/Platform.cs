/// <summary>
/// Four platforms; UserForActivation keeps counters per platform and treats any value it does not
/// recognise as Mobile.
/// </summary>
public enum Platform
{
	PC, Online, Mobile, Terminal
}

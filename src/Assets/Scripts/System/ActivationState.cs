/// <summary>
/// Two activation states, None (0) and Activated (1); an unset field holds None.
/// </summary>
public enum ActivationState
{
	None, Activated
}

/// <summary>
/// Eight currency units; Rub is the zero value an unset field holds.
/// </summary>
public enum MoneyUnits
{
	Rub, Euro, Usd, Tng, Uah, Som, Rupees, Dirhams
}

/// <summary>
/// Seven combobox reasons valued 0 to 6 in declared order, Brands_palette first.
/// </summary>
public enum ComboboxReason
{
	Brands_palette, Collections_palette, Brands_editCollection, Collections_editCollection, Type_editCollection, Units_editCollection, OrderStores
}

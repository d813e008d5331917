/// <summary>
/// OpenCardPlateContextItem aliases CreateFirstLayout at value 0, so only five distinct values
/// exist.
/// </summary>
public enum LayoutReason
{
	CreateFirstLayout, ChangeTic, ResetLayoutToNull, ResetLayoutToStandart, TurnOrientation, OpenCardPlateContextItem = CreateFirstLayout
}

/// <summary>
/// Ten tip identifiers, from None (0) to CreateDesignProject; an unset field holds None.
/// </summary>
public enum Learntip
{
	None, ChangeRoom, EditRoomSizes, PlaceRoomItems, ChangeBrand, ChangeCollection, FirstMoveTile, MoveTile, ContextMenu, CreateDesignProject
}

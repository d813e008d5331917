/// <summary>
/// Four program states; MainOnline is 0, and the other three share names with Learntip members.
/// </summary>
public enum SanvizState
{
	MainOnline, ChangeRoom, EditRoomSizes, PlaceRoomItems
}

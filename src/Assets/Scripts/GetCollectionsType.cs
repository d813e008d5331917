/// <summary>
/// Two collection sources, content (0) and user (1); CollectionEditor.ZipsBrowserMode uses the same
/// numbering.
/// </summary>
public enum GetCollectionsType
{
	content, user
}

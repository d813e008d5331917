/// <summary>
/// Five layout orientations; None is 0, and CollectionEditor picks Horizontal or Vertical from an
/// image's proportions.
/// </summary>
public enum LayoutOrientation
{
	None, Horizontal, Vertical, Wall, Original
}

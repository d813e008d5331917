/// <summary>
/// Alignment to a top, middle, bottom, left or right border, or none.
/// </summary>
public enum BorderAlign
{
	None, TopBorder, MiddleHorizontalBorder, BottomBorder, LeftBorder, MiddleVerticalBorder, RightBorder
}

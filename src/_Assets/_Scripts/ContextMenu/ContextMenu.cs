/*
 * Holds a menu as an ordered array of rows, each pairing display text with a ContextMenuEntry.
 * selectedRowIndex starts at -1, which is outside any valid row index.
 */
using UnityEngine;

using HtmlAgilityPack;

public class ContextMenu
{
	public ContextMenuRow[] rows;
	public int selectedRowIndex = -1;

	public ContextMenu()
	{
		// An empty array rather than null, so code that reads rows.Length or loops over rows still
		// works on a menu built with no rows.
		rows = new ContextMenuRow[0];
	}

	public ContextMenu(params ContextMenuRow[] _rows) => rows = _rows;
}

public class ContextMenuRow
{
	public ContextMenuEntry entry;
	public string text = string.Empty;

	public ContextMenuRow(string _text, ContextMenuEntry _entry)
	{
		text = _text;
		entry = _entry;
	}
}

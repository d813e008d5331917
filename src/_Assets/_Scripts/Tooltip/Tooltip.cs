/*
 * A plain data holder for one tooltip: its name and text, the Rect it belongs to, and two flags,
 * enabled and onCursour, both false by default.
 */
using UnityEngine;

using HtmlAgilityPack;

public class Tooltip
{
	public bool enabled = false;
	public bool onCursour = false;
	public string tooltipName = string.Empty;
	public string tooltipText = string.Empty;
	public Rect parentRect = new Rect();

	public Tooltip() { }

	/// <summary>
	/// Copies every argument as given; the constructor does no validation.
	/// </summary>
	public Tooltip(string _tooltipName, string _tooltipText, Rect _parentRect, bool _enabled, bool _onCursour)
	{
		tooltipName = _tooltipName;
		tooltipText = _tooltipText;
		parentRect = _parentRect;
		enabled = _enabled;
		onCursour = _onCursour;
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works exactly as a tooltip, but adds fancy style with a title
/// </summary>
public class ExtendedToolTip : ToolTip {

    public Text title;

	/// <summary>
	/// Sets only the heading; the body text is handled by the base tooltip.
	/// </summary>
	public void SetTooltipTitle(string title)
	{
        this.title.text = title;
    }
}

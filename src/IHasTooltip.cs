/*
 * Returns tooltip text for a given tooltip object.
 */
using UnityEngine;

public interface IHasTooltip
{
    string GetToolTip(object toolTipObject);
}

// Stand-in for the outline asset's Outline: a world-space sprite outline, drawn while it is switched on and the component is enabled.
using UnityEngine;

public class Outline : MonoBehaviour
{
    /// <summary>Index of the OutlineEffect line colour to draw with.</summary>
    public int color;
    public OutlineEffect outlineEffect;

    private bool outlineEnabled;

    public void EnableOutline()
    {
        outlineEnabled = true;
    }

    public void DisableOutline()
    {
        outlineEnabled = false;
    }

    public bool IsEnabled()
    {
        return outlineEnabled;
    }

    /// <summary>Allows the outline to be drawn again; it keeps whether it is switched on.</summary>
    public void StartShowing()
    {
        enabled = true;
    }

    /// <summary>Hides the outline without switching it off.</summary>
    public void StopShowing()
    {
        enabled = false;
    }

    /// <summary>The pointer over the object switches the outline on; leaving switches it off.</summary>
    public void OnPointerEnter()
    {
        EnableOutline();
    }

    public void OnPointerExit()
    {
        DisableOutline();
    }
}

/*
 * Opens the configured url when OpenLink is called, and swaps the label to overTextColor while the
 * mouse is over the object, restoring the color captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLinkSupport : MonoBehaviour {

    private Color originalColor;
    public string url;
    public Text text;
    public Color overTextColor;

    // Use this for initialization
    void Start ()
    {

        if (text != null)
        {
            originalColor = text.color;
        }

    }

    public void OpenLink()
    {
        Application.OpenURL(url);
    }

    public void OnMouseEnter()
    {
        text.color = overTextColor;
    }

    public void OnMouseExit()
    {
        text.color = originalColor;
    }
}

/*
 * Tints the Image on this GameObject to hoverColor while the pointer is over it. It restores the
 * color captured in Start on exit and on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIOnHoverChangeColor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image image;
    private Color originalColor;
    public Color hoverColor;

    // Use this for initialization
    void Start()
    {
        image = gameObject.GetComponent<Image>();

        // Without an Image, Start logs an error and returns early, leaving image null and
        // originalColor at its default.
        if (image == null)
        {
            Debug.LogError("GameObject has no image!");
            return;
        }

        originalColor = image.color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        image.color = hoverColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        image.color = originalColor;
    }

    /// <summary>
    /// Resetting on disable keeps the element from reappearing in its hover color.
    /// </summary>
    public void OnDisable()
    {
        image.color = originalColor;
    }
}

/*
 * Shows the assigned tooltip while the pointer is over this element. It hides the tooltip on
 * pointer exit and on disable, so the tooltip never outlives the element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnHoverActivateTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public ToolTip toolTip;

    // Use this for initialization
    void Start()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        toolTip.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        toolTip.gameObject.SetActive(false);
    }


    void OnDisable()
    {
        toolTip.gameObject.SetActive(false);
    }
}

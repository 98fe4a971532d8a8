/*
 * Shows a shared ToolTip after the pointer has stayed over this element longer than
 * timeToShowTooltip seconds. Pointer enter resets the timer and arms a flag; Update shows the
 * tooltip once the time has passed and it has text. Pointer exit hides the tooltip and moves it
 * back under this element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowTooltipWithTime : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{ 
    public ToolTip tooltipToShow;
    public float timeToShowTooltip = 2.2f;
    private float timeOverItem;
    private bool activateTooltip;

    void Start()
    {
    }

    void Update()
    {
        // If the tooltip text is empty, the flag stays armed, so the check runs again every frame
        // while the pointer is still over the element.
        if (activateTooltip && timeOverItem > timeToShowTooltip)
        {
            if(tooltipToShow.tooltipText.text != null && !tooltipToShow.tooltipText.text.Equals(string.Empty))
            {                
                tooltipToShow.ShowIfPosible();
                activateTooltip = false;
            }
        }
        // The timer runs every frame, even when nothing is armed; only OnPointerEnter and
        // DeactivateTooltip reset it.
        timeOverItem += Time.deltaTime;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        timeOverItem = 0f;
        activateTooltip = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        DeactivateTooltip();
    }

    private void DeactivateTooltip()
    {
        tooltipToShow.gameObject.SetActive(false);
        // Moves the shared tooltip back under this element when the pointer leaves.
        tooltipToShow.gameObject.transform.SetParent(transform);
        activateTooltip = false;
        timeOverItem = 0f;
    }

    private void OnDestroy()
    {
        // Hides the shared tooltip without reparenting it, so it stays available to other elements.
        tooltipToShow.gameObject.SetActive(false);
        activateTooltip = false;
        timeOverItem = 0f;
    }
}

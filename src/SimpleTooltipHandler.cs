/*
 * Shows a tooltip container after the pointer has hovered longer than TimeToShowTooltip, and hides
 * it on exit or when this component is disabled. At Awake the text is filled from the localization
 * key i18n, unless the key is an empty string.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SimpleTooltipHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float TimeToShowTooltip;
    private float timeOverItem;
    private bool activateTooltip;
    public string i18n;
    public Text tooltipText;
    public GameObject tooltipContainer;

    void Awake()
    {
        if (!string.Empty.Equals(i18n))
        {
            tooltipText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(i18n);
        }
    }

    public void SetContent(string content)
    {
        tooltipText.text = content;
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Without a container the tooltip never activates.
        if (tooltipContainer != null)
        {
            timeOverItem = 0f;
            activateTooltip = true;
        }
    }

    /// <summary>
    /// Public and virtual, so a subclass can override the per-frame check. The container is not
    /// null-checked here, because the flag is only armed when a container exists.
    /// </summary>
    public virtual void Update() {
        // For example, with TimeToShowTooltip 0.5 the container appears on the first frame where
        // the time since pointer enter exceeds 0.5 seconds.
        if (activateTooltip && timeOverItem > TimeToShowTooltip)
        {
            tooltipContainer.SetActive(true);
            activateTooltip = false;
        }
        timeOverItem += Time.deltaTime;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (tooltipContainer != null)
        {
            tooltipContainer.SetActive(false);
        }
        // The flag is cleared even when there is no container, which cancels any pending show.
        activateTooltip = false;
    }

    private void OnDisable()
    {
        // Disabling behaves like a pointer exit. Null is passed because the event data is never
        // read.
        OnPointerExit(null);
    }
}

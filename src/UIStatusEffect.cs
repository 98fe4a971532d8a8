/*
 * Status-effect icon that shows its tooltip while the pointer is over it and, when allowed,
 * removes the player's temporary modifiers for its effect on click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIStatusEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	public Image icon;
	public ToolTip toolTip;
	public bool hasContextSenesitiveTooltip;
	public bool canRemoveOnClick;
	public StatusEffect.Id statusEffectId;

	void OnEnable() 
	{
		
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		toolTip.gameObject.SetActive(true);
        if (hasContextSenesitiveTooltip)
        {
            string contextTooltip = GameManager.instance.player.GetContextSensitiveStatusEffectTooltip(statusEffectId);
            // When the player returns null, the tooltip keeps the text it already has.
            if (contextTooltip != null)
            {
                toolTip.tooltipText.text = contextTooltip;
            }
        }
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		toolTip.gameObject.SetActive(false);
	}

	public void OnPointerClick(PointerEventData eventData)
    {
        // A click does nothing unless canRemoveOnClick is set.
        if (canRemoveOnClick)
        {
            GameManager.instance.player.RemoveTemporalModifiersByStatusEffect(statusEffectId);
        }
    }
}

/*
 * Potion that grants a fixed number of soul points to a drinking Player and always plays the
 * soul-essence effect.
 */
using SmartLocalization;
using UnityEngine;

public class SoulEssenceDrinkable : BaseDrinkable
{
	public int soulEssenceAmount;

	public SoulEssenceDrinkable(int id, string i18nKey, int soulEssenceAmount) : base(id, i18nKey)
	{
		this.soulEssenceAmount = soulEssenceAmount;
	}

	public override bool Interact(Entity e)
	{
		// Entities that are not a Player gain nothing, yet the effect still plays and true is
		// returned.
		if (e is Player)
        {
			(e as Player).AddSoulPoints(soulEssenceAmount);
        }
		GameManager.instance.fxManager
			.CreateFXAndAttach(BaseSpecialEffect.Id.SOUL_ESSENCE_POTION, e.gameObject);
		return true;
	}

	public override AudioClip[] GetUsageAudio()
	{
		return null;
	}

	public override string GetToolTip()
    {
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		// The amount is placed between the localized start and end tooltip texts.
		description += soulEssenceAmount;
		description += LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_END);
		return description;
	}
}

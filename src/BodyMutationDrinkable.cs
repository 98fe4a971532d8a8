/*
 * Potion that starts an UnstableMutationEffect on the drinker, built from an increase dice and a
 * decrease dice. Its tooltip places those two dice between three localized text pieces.
 */
using SmartLocalization;
using UnityEngine;

public class BodyMutationDrinkable : BaseDrinkable
{
	private readonly Dice attributeIncrease;

	private readonly Dice attributeDecrease;

	public BodyMutationDrinkable(int id, Dice attributeIncrease, Dice attributeDecrease, string i18nSufix) : base(id, i18nSufix)
	{
		this.attributeIncrease = attributeIncrease;
		this.attributeDecrease = attributeDecrease;
	}

	public override bool Interact(Entity e)
	{
		UnstableMutationEffect mutation = new UnstableMutationEffect(StatusEffect.Id.BodyMutation, ModifierId.BodyMutation);
		// The effect gets 1f and both dice before the null check, so it is built even when the
		// drinker is missing.
		mutation.WithSpecifics(1f, attributeIncrease, attributeDecrease);
		if (e != null)
		{
			GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ANDOR_DRAKONS_MUTATION, e.gameObject);
			// The mutation runs as a coroutine on the GameManager, and Interact returns true as
			// soon as it starts, not when the mutation ends.
			GameManager.instance.StartCoroutine(mutation.Mutate(e, GameManager.instance));
			return true;
		}
		else
		{
			Debug.LogError("e should not be null here");
			return false;
		}
	}

	public override AudioClip[] GetUsageAudio()
	{
		return null;
	}

	public override string GetToolTip()
	{
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		// A flat part of 0 is passed, so only the dice text appears between the start, middle and
		// end pieces.
		description += TranslateUtils.TranslateFlatAndDices(0, new Dice[] { attributeIncrease });
		description += LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_MIDDLE);
		description += TranslateUtils.TranslateFlatAndDices(0, new Dice[] { attributeDecrease });
		description += LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_END);
		return description;
	}
}

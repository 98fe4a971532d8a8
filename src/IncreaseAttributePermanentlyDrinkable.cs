/*
 * Potion that permanently adds a scaled set of attributes to the drinker's fixed attributes. The
 * amount is a base count plus dice, shown as floating text, with an attribute-increase effect. The
 * tooltip states that count.
 */
using SmartLocalization;
using UnityEngine;

public class IncreaseAttributePermanentlyDrinkable : BaseDrinkable
{
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/IncreaseAttributePermanently";
	private readonly int baseAmount;
	private Dice[] randomAmount;
	private readonly Attributes baseAttributeTuMult;
	private static AudioClip[] effectSounds;

	public IncreaseAttributePermanentlyDrinkable(int id, int baseAmount, Dice[] randomAmount,
		Attributes baseAttributeTuMult, string i18nSufix) : base(id, i18nSufix)
	{
		this.baseAmount = baseAmount;
		this.randomAmount = randomAmount;
		this.baseAttributeTuMult = baseAttributeTuMult;
	}

	public override bool Interact(Entity e)
	{
		// Example: baseAmount 1 and dice rolling 3 give times = 4, so every pooled attribute is
		// multiplied by 4.
		int times = baseAmount + Dice.RollSeveral(randomAmount);
		Attributes attributesToIncrease = Attributes.PoolAttributes(baseAttributeTuMult);
		attributesToIncrease.MultiplyBy(times);
		e.uiDynamicWorldTextGroup.GenericInformValue(attributesToIncrease.GetTranslatedDescription());
		// The description is shown before the attributes are added, and Interact always reports
		// success.
		e.fixedAttributes.AddAndRelease(attributesToIncrease);
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.INCREASE_ATTRIBUTE, e.gameObject);
		return true;
	}

	public override AudioClip[] GetUsageAudio()
	{
		if (effectSounds == null)
		{
			effectSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER);
		}
		return effectSounds;
	}

	public override string GetToolTip()
	{
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		// A zero base is left out of the text, and null dice skip the bracketed part. With both
		// missing, only the start text and "." remain.
		if (baseAmount != 0)
        {
			description += baseAmount;
		}
		if (randomAmount != null)
        {
			description += " + [" + Dice.TranslateDices(randomAmount) + "] ";
		}
		description += ".";
		return description;
	}
}

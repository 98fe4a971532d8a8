/*
 * Potion that adds a timed attribute multiplier to the drinker. The ttl, multiplier, attributes
 * and identifiers come from the constructor, and an attribute-increase effect plays. The tooltip
 * shows the multiplier's change as a percentage plus the duration in turns.
 */
using SmartLocalization;
using UnityEngine;

public class IncreaseAttributeTemporaryDrinkable : BaseDrinkable
{
	/// <summary>
	/// Same folder as the permanent attribute potion. The clips are the same, but each class loads
	/// its own static cache.
	/// </summary>
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/IncreaseAttributePermanently";
	
	private readonly float mod;
	private readonly Attributes baseAttributeTuMult;
	private readonly ModifierId modifierId;
	private readonly StatusEffect.Id statusEffect;
	private readonly int ttl;
	private static AudioClip[] effectSounds;

	public IncreaseAttributeTemporaryDrinkable(int id, float mod, Attributes baseAttributeTuMult,
		string i18nSufix, ModifierId modifierId, StatusEffect.Id statusEffect, int ttl) : base(id, i18nSufix)
	{
		this.mod = mod;
		this.modifierId = modifierId;
		this.statusEffect = statusEffect;
		this.baseAttributeTuMult = baseAttributeTuMult;
		this.ttl = ttl;
	}

	public override bool Interact(Entity e)
	{
		// Every use adds a new effect object carrying the configured modifier and status ids, and
		// Interact always reports success.
		TemporaryChangeAttributesModEffect attributesChange = new TemporaryChangeAttributesModEffect(ttl, this.baseAttributeTuMult,
			mod, modifierId, statusEffect);
		e.AddTemporalModifier(attributesChange);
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
		// mod - 1 turns the multiplier into the change, so 1.25 passes 0.25 to the percentage
		// formatter.
		description += TranslateUtils.FormatAsPercentage(mod - 1);
		description += " " + TranslateUtils.For() + " ";
		description += TranslateUtils.TurnsTranslation(ttl);
		description += ".";
		return description;
	}
}

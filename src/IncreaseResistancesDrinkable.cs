/*
 * Potion that applies a timed multiplicative resistance change for a set of damage types to the
 * drinker. It attaches a magical-resistance effect, and the tooltip states the change and
 * duration.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class IncreaseResistancesDrinkable : BaseDrinkable
{
	private readonly float mod;
	private readonly HashSet<DamageType.Id> damageTypes;
	private readonly ModifierId modifierId;
	private readonly StatusEffect.Id statusEffect;
	private readonly int ttl;

	public IncreaseResistancesDrinkable(int id, float mod, DamageType.Id[] damageTypes,
		string i18nSufix, ModifierId modifierId, StatusEffect.Id statusEffect, int ttl) : base(id, i18nSufix)
	{
		this.mod = mod;
		this.modifierId = modifierId;
		this.statusEffect = statusEffect;
		// Copied into a set, so repeated damage types in the array count once.
		this.damageTypes = new HashSet<DamageType.Id>(damageTypes);
		this.ttl = ttl;
	}

	public override bool Interact(Entity e)
	{
		ChangeResistancesMultiplicativeEffect temporaryChngeResistancesMultiplicativeEffect 
			= new ChangeResistancesMultiplicativeEffect(modifierId, statusEffect, mod,
			damageTypes, ttl);
		// Always reports success, whatever resistances the entity already has.
		e.AddTemporalModifier(temporaryChngeResistancesMultiplicativeEffect);
		GameManager.instance.fxManager
			.CreateFXAndAttach(BaseSpecialEffect.Id.MAGICAL_RESISTANCE_POTION, e.gameObject);
		return true;
	}

	public override AudioClip[] GetUsageAudio()
	{
		// This potion has no usage sound clips.
		return null;
	}

	public override string GetToolTip()
	{
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		// As with the attribute potion, 1.5 is shown as a change of 0.5 in percentage form.
		description += TranslateUtils.FormatAsPercentage(mod - 1);
		description += " " + TranslateUtils.For() + " ";
		description += TranslateUtils.TurnsTranslation(ttl);
		description += ".";
		return description;
	}
}

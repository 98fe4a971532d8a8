/*
 * An on-hit modifier that applies a StunnedEffect through the base's chance roll and coroutine,
 * except against object-tier targets. Its text and gold value read the effect's energy change
 * percentage.
 */
using UnityEngine;
using SmartLocalization;

public class StunOnHitItemModifier : HasEffectOnHitItemModifier {

    private static readonly int GOLD_VALUE_PER_HUDRED_PERCENT_STUN = 6000;
    private const string I18N_MODIFIER_DESC_PREFIX = "item.modifier.stunOnHit.prefix";

	public StunOnHitItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, StunnedEffect stunnedEffect,int modLevel) : base( id, modifierTemplate, stunnedEffect, modLevel ) {
		// Clears the flag the base checks before applying the effect, so object-tier targets are
		// never stunned.
		this.worksOnObjects = false;
	}

	private float GetValue(){
		return (effect as StunnedEffect).GetEnergyChangePercentage();
	}

	public override string ToString(){
		return "[Stunn on hit. Energy reduced by " + GetValue() + " ]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		string desc = LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC_PREFIX ) + ": " + (effect as StunnedEffect).GetTranslatedDescription();
		return desc;
	}

	public override int GetGoldValue(){
		// An energy change of 0.5 gives 0.5 * 6000 = 3000 gold; the cast truncates toward zero.
		return (int)(GetValue() * GOLD_VALUE_PER_HUDRED_PERCENT_STUN);
	}
}

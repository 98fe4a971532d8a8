/*
 * Pairs a FireSoulOnHitItemModifierEffect with the on-self modifier base and supplies a fixed
 * localized description and a flat gold value.
 */
using UnityEngine;
using SmartLocalization;

public class FireSoulOnHitItemModifier : HasEffectOnSelfItemModifier{

	private const string I18N_MODIFIER_DESC_PREFIX = "item.modifier.FireSoul";
	private static readonly int GOLD_VALUE_PER_HP_INCREASE = 12000;

	public FireSoulOnHitItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, FireSoulOnHitItemModifierEffect fireSoulOnHitItemModifierEffect,int modLEvel) : base( id, modifierTemplate, fireSoulOnHitItemModifierEffect, modLEvel ) {
		
	}

	public override string ToString(){
		return "[Chance to proc fire soul ]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		// The constant is looked up as a complete key; nothing is appended to it.
		string desc = LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC_PREFIX );
		return desc;
	}

	public override int GetGoldValue(){
		// The price is a flat 12000, whatever the modifier level or effect strength.
		return GOLD_VALUE_PER_HP_INCREASE;
	}
}

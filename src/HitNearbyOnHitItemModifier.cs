/*
 * Pairs a LiningHitItemModifierEffect with the on-self modifier base. Unlike the fixed-key
 * modifiers, its description key is supplied by the caller at construction.
 */
using UnityEngine;
using SmartLocalization;

public class HitNearbyOnHitItemModifier : HasEffectOnSelfItemModifier{

	private static readonly int GOLD_VALUE_PER_HP_INCREASE = 11000;
	protected string i18nModifierDesc;

	public HitNearbyOnHitItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, LiningHitItemModifierEffect fireSoulOnHitItemModifierEffect, string i18nModifierDesc,int modLEvel) : base( id, modifierTemplate, fireSoulOnHitItemModifierEffect, modLEvel ) {
		this.i18nModifierDesc = i18nModifierDesc;
	}

	public override string ToString(){
		return "[Weapon hits in a line]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription( Item gearPiece ){
		// The stored key goes straight to the language manager; nothing here checks it for null.
		string desc = LanguageManager.Instance.GetTextValue( i18nModifierDesc );
		return desc;
	}

	public override int GetGoldValue(){
		// The price is a flat 11000, independent of level and effect.
		return GOLD_VALUE_PER_HP_INCREASE;
	}
}

/*
 * Pairs a FreezeOnHitEffect with the on-self modifier base and supplies a fixed localized
 * description and a flat price.
 */
using UnityEngine;
using SmartLocalization;

public class WintersHeraldItemModifier : HasEffectOnSelfItemModifier{

    private static readonly int GOLD_VALUE_PER_HP_INCREASE = 13000;
    private const string I18N_MODIFIER_DESC_PREFIX = "item.modifier.WintersHerald";

	public WintersHeraldItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, FreezeOnHitEffect freezeOnHitEffect,int modLevel) : base( id, modifierTemplate, freezeOnHitEffect, modLevel ) {
		
	}

	public override string ToString(){
		return "[Weapon has a chance to freeze target]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		string desc = LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC_PREFIX );
		return desc;
	}

	public override int GetGoldValue(){
		// The price is a flat 13000, unaffected by modifier level or effect settings.
		return GOLD_VALUE_PER_HP_INCREASE;
	}
}

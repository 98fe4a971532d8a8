using UnityEngine;
using SmartLocalization;


/// <summary>
/// A modifier which returns a given amount of damage to the attacking entity when blocked.
/// </summary>
public class ReturnDamageOnBlockItemModifier : ItemModifier {

    /// <summary>
    /// Linear price. Returning 3 damage gives 1950 gold.
    /// </summary>
    private static readonly int GOLD_VALUE_PER_DMG_INCREASE = 650;
    private int damageReturn;
    private const string I18N_MODIFIER_DESC_1 = "item.modifier.ReturnMeleeDamageOnBlock.1";
    private const string I18N_MODIFIER_DESC_2 = "item.modifier.ReturnMeleeDamageOnBlock.2";

    public ReturnDamageOnBlockItemModifier(int modifierId, ItemModifierTemplate.ModifierType modifierTemplate, int damageReturn, int modLevel)
        : base(modifierId, modifierTemplate, modLevel) {
		this.damageReturn = damageReturn;
	}

    /// <summary>
    /// Leaves id, level and damageReturn at 0 and the type at its enum default.
    /// </summary>
    public ReturnDamageOnBlockItemModifier()
    {
    }

	public int GetValue(){
		return damageReturn;
	}

	public override string ToString(){
		return "[Returns " + damageReturn + " damage back on block]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		// The damage number sits between two localized fragments, so translations must split the
		// sentence around it.
		string desc = LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC_1 ) + damageReturn + LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC_2 );
		return desc;
	}

	public override int GetGoldValue(){
		return damageReturn * GOLD_VALUE_PER_DMG_INCREASE;
	}
}

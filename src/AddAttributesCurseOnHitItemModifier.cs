/*
 * Describes and prices an on-hit modifier whose effect must be a
 * TemporaryChangeAttributesModEffect. The inherited on-hit logic applies that effect to the
 * target; this class only reads it. One minus the effect's modifier value is treated as the
 * curse's strength, and it feeds both the percentage shown to the player and the gold value.
 */
using UnityEngine;
using SmartLocalization;

/// <summary>
/// Represents an  item modifier which adds an attributes curse effect on hit. 
/// E.g This could be a sword which adds a strength and dex reduction curse on hit.
/// </summary>
public class AddAttributesCurseOnHitItemModifier : HasEffectOnHitItemModifier {

    private static readonly int GOLD_VALUE_PER_CURSE_MOD_CHANGE = 9000;
    private const string I18N_ATTRIBUTES_CURSE_1 = "item.modifier.AddAttributesCurseOnHitItemModifier.1";
    private const string I18N_ATTRIBUTES_CURSE_2 = "item.modifier.AddAttributesCurseOnHitItemModifier.2";
    private const string I18N_ATTRIBUTES_CURSE_3 = "item.modifier.AddAttributesCurseOnHitItemModifier.3";
    private const string I18N_ATTRIBUTES_CURSE_4 = "item.modifier.AddAttributesCurseOnHitItemModifier.4";

    public AddAttributesCurseOnHitItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, BaseModifier effect, int modLevel) : base( id, modifierTemplate, effect, modLevel ) {
	}

    private float GetValue()
    {
		// The as-cast yields null for any other effect type, so this call throws if the
		// constructor was given some other BaseModifier.
		return ( effect as TemporaryChangeAttributesModEffect).GetModifierValue();
	}

	public override string ToString(){
        return "[Put " + itemModifierType + " curse on hit]";
	}


	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
        // Builds one sentence from four localized fragments, interleaved with the proc chance, the
        // attributes whose change is non-zero, the reduction and the duration in turns. For
        // example, a modifier value of 0.8 passes 1 - 0.8 = 0.2 to FormatAsPercentage.
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ATTRIBUTES_CURSE_1) +
                      TranslateUtils.FormatAsPercentage(chanceToDoEffectOnHit) +
                      SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ATTRIBUTES_CURSE_2) +
                      (effect as TemporaryChangeAttributesModEffect).GetAttributesChanged().GetAttributesWithNonZeroValueTranslatedList() +
                      SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ATTRIBUTES_CURSE_3) +
                      TranslateUtils.FormatAsPercentage(1 - (effect as TemporaryChangeAttributesModEffect).GetModifierValue()) +
                      SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ATTRIBUTES_CURSE_4) +
                      TranslateUtils.TurnsTranslation((effect as TemporaryChangeAttributesModEffect).GetTimeToLive());
		return desc;
	}

	public override int GetGoldValue(){
		// A modifier value of 0.8 gives (1 - 0.8) * 9000 = 1800. The cast truncates toward zero,
		// so float error can land it at 1799. A value of 1 or more yields 0 or a negative price.
		return (int)(((1-GetValue())*GOLD_VALUE_PER_CURSE_MOD_CHANGE));
	}
}

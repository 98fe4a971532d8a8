using UnityEngine;
using SmartLocalization;

/// <summary>
/// Represents an item modifier which burns some mana on hit. Used for things like daggers.
/// </summary>
public class ManaBurnOnHitModifier : HasEffectOnHitItemModifier {

    /// <summary>
    /// A 100% mana burn is worth 31000. A 0.25 reduce percentage gives 7750 after truncation.
    /// </summary>
    private static readonly int GOLD_VALUE_PER_HUDRED_PERCENT_MANA_BURN = 31000;

	public ManaBurnOnHitModifier(int id, ManaBurnEffect manaBurnEffect, ItemModifierTemplate.ModifierType modifierTemplate,int modLEvel) : base( id, modifierTemplate, manaBurnEffect, modLEvel ) {

	}

	private float GetValue(){
		return (effect as ManaBurnEffect).GetManaReducePercentage();
	}

	public override string ToString(){
		return "[Burn mana on hit. Mana reduced by " + TranslateUtils.FormatAsPercentage( GetValue() ) + " ]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		string desc = (effect as ManaBurnEffect).GetTranslatedDescription();
		return desc;
	}

	/// <summary>
	/// The attacker id is written into the shared effect before the roll. Later hits by other
	/// owners overwrite it, and the stored effect is copied only when it is applied.
	/// </summary>
	public override void OnHit( Entity itemOwner, Entity targetEntity ){
		(effect as ManaBurnEffect).SetPerpetratorId( itemOwner.GetUniqueId() );
		base.OnHit( itemOwner, targetEntity );
	}

	public override int GetGoldValue(){
		return (int)(GetValue() * GOLD_VALUE_PER_HUDRED_PERCENT_MANA_BURN );
	}
}

/// <summary>
/// Item modifier that builds its own resurrection effect, registers it on the wearer like any
/// on-self modifier, and then gives that effect the unique id of the equipped item. It shows an
/// empty description and is worth no gold.
/// </summary>
public class
	ResurrectCharacterModifier : HasEffectOnSelfItemModifier
{
	public ResurrectCharacterModifier (int id, ItemModifierTemplate.ModifierType modifierTemplate, int modLevel) : base (id, modifierTemplate, new ResurrectUserEffect (StatusEffect.Id.LifeGuarded, ModifierId.RessurectCharacter), modLevel)
	{}

	public override string ToString ()
	{
		return "[Resurrects user]";
	}

	public override void OnEquip (Item i, Entity e, bool isSetModifier)
	{
		// Base registration runs first, then the effect receives the id of this specific item.
		base.OnEquip (i, e, isSetModifier);
		(effect as ResurrectUserEffect).SetUniqueItemId (i.GetUniqueId ());
	}

	public override string GetTranslatedDescription (Item gearPiece)
	{
		var result = string.Empty;
		return result;
	}

	public override int GetGoldValue ()
	{
		var goldValue = 0;
		return goldValue;
	}
}

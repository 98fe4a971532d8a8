/*
 * Base for item modifiers that work by registering a stored effect on the entity that equips the
 * item and removing it on unequip. Entries are keyed by the item's unique id, or by the inherited
 * set-modifier id for set bonuses, so equip and unequip must pass the same set flag to hit the
 * same key.
 */
using UnityEngine;

public abstract class
	HasEffectOnSelfItemModifier : ItemModifier
{
	protected BaseModifier effect;

	public HasEffectOnSelfItemModifier (int id, ItemModifierTemplate.ModifierType modifierTemplate, BaseModifier effect, int modLevel) : base(id, modifierTemplate, modLevel)
	{
		this.effect = effect;
	}

	public override void OnEquip (Item i, Entity e, bool isSetModifier)
	{
		base.OnEquip (i, e, isSetModifier);
		if (isSetModifier) {
			// Set bonuses use their own key instead of the item id.
			e.AddItemModifier (this.uniqueSetModifierItemId, effect);
		} else {
			e.AddItemModifier (i.GetUniqueId (), effect);
		}
	}

	public override void OnUnEquip (Item i, Entity e, bool isSetModifier)
	{
		base.OnUnEquip (i, e, isSetModifier);
		if (isSetModifier) {
			// Removal goes by key alone; the effect itself is not passed.
			e.RemoveItemModifiers (this.uniqueSetModifierItemId);
		} else {
			e.RemoveItemModifiers (i.GetUniqueId ());
		}
	}
}

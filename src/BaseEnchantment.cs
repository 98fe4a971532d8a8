/*
 * Casts a spell that puts an enchantment on an entity. The constructor sets the defaults, and the
 * chained With methods change the duration, the stack limit and a per-tick effect. DoSpellCast
 * checks the line to the target and then hands the actual modifier and effects to the subclass's
 * ApplyModifierAndFX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseEnchantment : SpellTemplate {
	protected static readonly string I18N_ALREADY_ENCHANTED = "already.enchanted";

	/// <summary>
	/// Start at 5 and 1 from the constructor; WithSpecificBaseTTL and WithSpecificMaxNumStacks
	/// overwrite them, and each returns this so calls can be chained.
	/// </summary>
	protected int ttl;
	protected int maxNumStacks;

	private Action<Entity> DoOnTickEffectFunction;

	protected abstract void ApplyModifierAndFX(Entity actor, Tile targetTile, int spellLevel, bool fromItem);

	public BaseEnchantment(SpellTemplate.Id spellId, int manaCost, int baseMinRange, int baseMaxRange, SpellTemplate.SchoolType schoolType)
		: base(spellId, manaCost, baseMinRange, baseMaxRange, schoolType) {
		this.ttl = 5;
		this.maxNumStacks = 1;
		this.DoOnTickEffectFunction = null;
		this.canTargetSelf = true;
		this.targetTileNeedsToBeFree = false;
		this.targetsEntitiesOnly = true;
		this.targetsTiles = true;
	}

	public BaseEnchantment WithSpecificBaseTTL(int ttl) {
		this.ttl = ttl;
		return this;
	}

	public BaseEnchantment WithAfterTickFX(Action<Entity> DoOnTickEffectFunction, ModifierId modifierId) {
		// The registry receives DoOnTickFX, not the given function, so the field is read at each
		// tick; while it is null, each tick does nothing.
		ModifierUniqueIds.AddAfterTickFXbyId(modifierId, DoOnTickFX);
		this.DoOnTickEffectFunction = DoOnTickEffectFunction;
		return this;
	}

	private void DoOnTickFX(Entity entity) {
		if (DoOnTickEffectFunction != null) {
			DoOnTickEffectFunction(entity);
		}
	}

	public BaseEnchantment WithSpecificMaxNumStacks(int maxNumStacks) {
		this.maxNumStacks = maxNumStacks;
		return this;
	}

	protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
		if (targetsTiles) {
			List<Tile> tiles = Tile.GetFromToPath(actor.tile, targetTile);
			// Casting on one's own tile skips the path check; otherwise a blocked path fails the
			// cast with energy cost -1 and nothing is applied.
			if (targetTile != actor.tile && !Tile.IsPathBetweenClear(tiles, true)) {
				return new ActionResult(false, -1, ActionType.SpellCast);
			}
		}
		ApplyModifierAndFX(actor, targetTile, spellLevel, fromItem);
		return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
	}
}

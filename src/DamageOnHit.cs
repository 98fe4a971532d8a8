/*
 * Returns damage when the owner is hit by an attacker within maxDistance. ReturnDamage works out
 * baseDamage plus a truncated share of the damage taken, and starts DoDamage only if the result
 * reaches the minimum. DoDamage locks the owner's scheduling, can attach an owner effect and wait
 * 0.3 seconds when the animation is shown, then damages the attacker alone or every other entity
 * within maxDistance. It unlocks at the end.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DamageOnHit : PassiveTalent, IReturnDamage {
	private static readonly ModifierType[] modTypes = { FixedModifierType.DamageOnHit };

	protected int maxDistance;
	protected int baseDamage;
	protected float returnDamage;
	protected BaseSpecialEffect.Id fxId;
	protected BaseSpecialEffect.Id ownerFX;
	protected DamageType damageType;
	protected bool affectsOnlyAttacker;
	protected int specificMinDamageToActivate;

	public DamageOnHit(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl = 1) :
		base(id, i18nKey, iconResource, talentLvl) {
		// Without a specific minimum, any result of 1 or more triggers, and zero is ignored.
		this.specificMinDamageToActivate = 1;
	}

	public DamageOnHit WithSpecifics(int maxDistance, int baseDamage, float returnDamage, DamageType damageType, BaseSpecialEffect.Id fxId, bool affectsOnlyAttacker, BaseSpecialEffect.Id ownerFX = BaseSpecialEffect.Id.NONE) {
		this.maxDistance = maxDistance;
		this.baseDamage = baseDamage;
		this.fxId = fxId;
		this.ownerFX = ownerFX;
		this.returnDamage = returnDamage;
		this.damageType = damageType;
		this.affectsOnlyAttacker = affectsOnlyAttacker;
		return this;
	}

	public DamageOnHit WithSpecificMinDamageToActivate(int specificMinDamageToActivate) {
		// The minimum is forced above baseDamage, so the base alone never triggers. It reads
		// baseDamage at call time, so WithSpecifics must come first: base 3 with a request of 2
		// gives 4.
		this.specificMinDamageToActivate = Mathf.Max(specificMinDamageToActivate, 1 + baseDamage);
		return this;
	}

	public void ReturnDamage(Entity talentOwner, Entity atacker, int damageInflicted) {
		if (Tile.EightSideDistance(talentOwner.tile, atacker.tile) <= maxDistance) {
			// The cast truncates. For example, 7 damage taken with returnDamage 0.5 gives 3, plus
			// base 2 makes 5.
			int damageToInflict = baseDamage + (int) (damageInflicted * returnDamage);
			if (damageToInflict >= specificMinDamageToActivate) {
				GameManager.instance.StartCoroutine (DoDamage (talentOwner, atacker, damageToInflict));
			}
		}
	}

	private IEnumerator DoDamage(Entity talentOwner, Entity atacker, int damageReturned) {
		GameManager.instance.entityScheduler.LockShedulling(talentOwner.GetUniqueId ());
		
		// The 0.3-second pause and the owner effect happen only when this exchange is shown.
		if (GraphicsManager.ShouldDisplayAnimationAndWait (talentOwner == null ? null : talentOwner.tile, atacker.tile)) {
			if (ownerFX != BaseSpecialEffect.Id.NONE) {
				GameManager.instance.fxManager.CreateFXAndAttach (ownerFX, talentOwner.gameObject);
			}
			yield return new WaitForSeconds (0.3f);
		}

		if (affectsOnlyAttacker) {
			atacker.ReduceHitPoints (talentOwner, damageType, damageReturned, 0, false, true, true, WeaponType.DamageType.NOT_PHYSICAL);
			GameManager.instance.fxManager.CreateFXAndAttach (fxId, atacker.gameObject);
		} else {
			// Area mode hits every entity in range except the owner, attacker included, each for
			// the same amount.
			HashSet<Tile> around = Tile.GetAround (talentOwner.tile, maxDistance, true);
			foreach (Tile tile in around) {
				if (tile.HasEntity () && tile.entity != talentOwner) {
					tile.entity.ReduceHitPoints (talentOwner, damageType, damageReturned, 0, false, true, true, WeaponType.DamageType.NOT_PHYSICAL);
					// If the target died or left the tile, the effect is attached to the tile
					// instead of the entity.
					if (tile.entity == null || tile.entity.IsDead ()) {
						GameManager.instance.fxManager.CreateFXAndAttach (fxId, tile.gameObject);
					} else {
						GameManager.instance.fxManager.CreateFXAndAttach (fxId, tile.entity.gameObject);
					}
				}
			}
		}
		GameManager.instance.entityScheduler.UnlockShedulling(talentOwner.GetUniqueId ());
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.ReturnDamageOnHit;
	}
}

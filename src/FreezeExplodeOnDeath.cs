/*
 * When the owner dies, locks the player's scheduling (not the owner's) and attaches the explosion
 * effect to the owner's tile. It then starts one coroutine per tile within radius. Each coroutine
 * rolls its own damage and freeze length scaled by the owner's level, waits longer for tiles
 * farther from the owner when the animation is shown, and applies the freeze to its tile. The
 * player is unlocked after a timer that grows with the radius. Activate returns null, so no
 * animation callback is supplied.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class FreezeExplodeOnDeath : PassiveTalent, IActivateOnDeath {
	private static readonly int TALENT_LVL = 1;
	private static readonly ModifierType[] modTypes = { FixedModifierType.FreezeExplodeOnDeath };

	protected int baseFreezeDamage;
	protected Dice[] damageUpgrade;
	protected int baseFreezeTTL;
	protected Dice[] freezeTTLUpgrade;
	protected float actorLvlsPerUpgrade;
	protected int radius;
	protected BaseSpecialEffect.Id freezeExplodeFX;
		
	public FreezeExplodeOnDeath(TalentRepository.TalentId talentId, string i18nKey) : 
		base(talentId, i18nKey, null, TALENT_LVL) {
	}

	public FreezeExplodeOnDeath WithSpecifics(int baseFreezeDamage, Dice[] damageUpgrade, 
		int actorLvlsPerUpgrade, int radius, BaseSpecialEffect.Id freezeExplodeFX, int baseFreezeTTL, Dice[] freezeTTLUpgrade) {
		this.baseFreezeDamage = baseFreezeDamage;
		this.damageUpgrade = damageUpgrade;
		// Stored as a float, so actor.level / actorLvlsPerUpgrade is a fractional division rather
		// than integer division.
		this.actorLvlsPerUpgrade = actorLvlsPerUpgrade;
		this.freezeExplodeFX = freezeExplodeFX;
		this.radius = radius;
		this.baseFreezeTTL = baseFreezeTTL;
		this.freezeTTLUpgrade = freezeTTLUpgrade;
		return this;
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.FreezeExplodeOnDeath;
	}

	public Action <Tile, int> Activate(Entity actor) {
		int playerid = GameManager.instance.player.GetUniqueId();
		GameManager.instance.entityScheduler.LockShedulling(playerid);

		Tile startTile = actor.tile;
		HashSet<Tile> tiles = Tile.GetAround (startTile, radius, true);
		GameManager.instance.fxManager.CreateFXAndAttach (freezeExplodeFX, startTile.gameObject);
		foreach (Tile t in tiles) {
			GameManager.instance.StartCoroutine (FreezeCoroutine (actor, t));
		}

		// The unlock time grows with the radius: radius 2 gives 1.1 seconds.
		GameManager.instance.UnlockShedullingAfter (playerid, 0.5f + radius*0.3f);
		return null;
	}

	private IEnumerator FreezeCoroutine(Entity actor, Tile targetTile) {
		// Each tile rolls separately, so targets can take different amounts. For example, a dice
		// total of 6 at level 9 with 3 levels per upgrade adds 18 to the base.
		int damage = baseFreezeDamage + Mathf.RoundToInt(Dice.RollSeveral (damageUpgrade) * (actor.level / actorLvlsPerUpgrade));
		int freezeAmount = baseFreezeTTL + Mathf.RoundToInt(Dice.RollSeveral (freezeTTLUpgrade) * (actor.level / actorLvlsPerUpgrade));

		if (GraphicsManager.ShouldDisplayAnimationAndWait (actor == null ? null : actor.tile, targetTile)) {
			// The delay is 0.3 seconds per unit of straight-line distance, so the freeze appears
			// to spread outward.
			yield return new WaitForSeconds (0.3f*Tile.StdDistance(actor.tile, targetTile));
		}

		targetTile.ApplyFreeze(actor, freezeAmount, damage, false);
	}
}

/*
 * When the owner dies, rolls damage scaled by its level and calls Explotion on its tile with that
 * amount. If the owner is an exploding barrel or crate, the entities returned by that call are
 * checked for an Otwok player to award an achievement. Activate returns null, so no animation
 * callback is supplied.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ExplodeOnDeath : PassiveTalent, IActivateOnDeath {
	private static readonly int TALENT_LVL = 1;
	private static readonly ModifierType[] modTypes = { FixedModifierType.ExplodeOnDeath };

	protected float minDamage;
	protected float maxDamage;
	protected float actorLvlDmgMultiplier;

	public ExplodeOnDeath(TalentRepository.TalentId talentId, string i18nKey, float minDamage, float maxDamage, float actorLvlDmgMultiplier) : 
		base(talentId, i18nKey, null, TALENT_LVL) {
		this.minDamage = minDamage;
		this.maxDamage = maxDamage;
		this.actorLvlDmgMultiplier = actorLvlDmgMultiplier;
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.ExplodeOnDeath;
	}

	public Action <Tile, int> Activate(Entity actor) {
		// The roll is a random float between the scaled bounds, rounded and kept at least 1. For
		// example, multiplier 1, bounds 2 to 4 and level 5 give 10 to 20.
		int damage = Mathf.Max(1, Mathf.RoundToInt(UnityEngine.Random.Range(actorLvlDmgMultiplier*minDamage*actor.level, actorLvlDmgMultiplier*maxDamage*actor.level)));
		HashSet<Entity> entities = actor.tile.Explotion(null, 1, Mathf.RoundToInt(damage), false, false);
		if (actor is NPC) {
			if ((actor as NPC).IsTemplate(NPCTemplate.Id.ExplodingBarrel) ||
				(actor as NPC).IsTemplate(NPCTemplate.Id.ExplodingWoodenCrate)) {
				// The achievement applies only when the returned set contains the player and the
				// player's race is Otwok.
				if (GameManager.instance.player.race.id == Race.Id.Otwok && entities.Contains(GameManager.instance.player)) {
					AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.YOU_KNEW);
				}
			}
		}
		return null; //No anim
	}
}

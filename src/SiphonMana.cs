/*
 * Active talent that moves a random fraction of the target's current mana to the user. DoAction
 * checks the target, locks the user's scheduling, runs TalentActionCoroutine and unlocks 1.7
 * seconds later, just after the coroutine's 1.5-second wait.
 */
using System.Collections;
using UnityEngine;

public class SiphonMana : ActiveTalent
{

	protected float			minManaSiphoned;
	protected float			maxManaSiphoned;
	protected bool			doesDamageFromMana;

	public SiphonMana(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.SIPHON_MANA, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1)
	{
		// Starts as adjacent only; WithSpecificConfig later replaces the maximum but keeps the
		// minimum of 1.
		targetMinDistance			= 1;
		targetMaxDistance			= 1;
		IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY		= true;
	}

	public SiphonMana WithSpecificConfig(int range, float minManaSiphoned, float maxManaSiphoned, bool doesDamageFromMana = false)
	{
		targetMaxDistance			= range;
		this.minManaSiphoned		= minManaSiphoned;
		this.maxManaSiphoned		= maxManaSiphoned;
		this.doesDamageFromMana		= doesDamageFromMana;
		return this;
	}

	protected override ActionResult DoAction(Entity actor)
	{
		Tile targetTile				= actor.targetedTile;
		if (TargetValid(actor, targetTile) == false)
		{
			return new ActionResult(false, -1, actionType);
		}
		GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
		GameManager.instance.DoTalentActionCoroutine(x => TalentActionCoroutine(x), actor);
		GameManager.instance.UnlockShedullingAfter(actor.GetUniqueId(), 1.7f);
		ActionResult result			= new ActionResult(true, actionType.baseEnergyCost, actionType);
		return result;
	}

	IEnumerator TalentActionCoroutine(Entity actor)
	{
		Entity target				= actor.targetedTile.entity;
		float amountSiphoned		= Random.Range(minManaSiphoned, maxManaSiphoned);
		// Example: a range of 0.2 to 0.4 rolling 0.25 against 40 mana moves 10. The fractions stay
		// 0 until configured, which moves nothing.
		int manaSiphoned			= Mathf.RoundToInt(amountSiphoned * target.mana);
		target.UseMana (manaSiphoned);
		if (GraphicsManager.ShouldDisplayAnimationAndWait (actor == null ? null : actor.tile, target == null ? null : target.tile)) {
			GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.SIPHON_MANA, actor.tile, target.gameObject);
			yield return new WaitForSeconds (1.5f);
		}
		// The user gains the mana only after the optional wait, while the target lost it before.
		// When the animation is skipped, both happen in the same step.
		actor.RecoverMana(manaSiphoned);
		if (doesDamageFromMana) {
			// With damage enabled, the 10 mana above also deals 5 arcane damage, half the amount
			// rounded.
			target.ReduceHitPointsFromMagic(actor, DamageType.Arcane, Mathf.RoundToInt (manaSiphoned * 0.5f), 0, false);
		}
	}

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
		avoidCastingForNTicks = 0;
        // The AI casts only when its current target is within range and holds more mana than the
        // NPC itself, then waits five ticks.
        if (npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= GetMaxRange(npc)
		&& npc.currentTarget.mana > npc.mana)
        {
            DoActionAndUpdate(npc);
			avoidCastingForNTicks = 5;
            return true;
        }
        return false;
    }
}

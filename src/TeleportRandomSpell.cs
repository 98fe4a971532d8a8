/*
 * Implements a spell that moves its target to a random walkable tile within a distance scaled by
 * spell power and level. DoSpellCast first lets a non-self target dodge and then checks that the
 * current level allows teleportation. It samples random tiles up to a tries budget and, on a hit,
 * starts a coroutine that performs the move. The coroutine locks the target's scheduling,
 * optionally waits for the animation, repositions the target and refreshes its line of sight
 * before unlocking. Descriptions report the same maximum distance the cast uses.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

/// <summary>
/// Spell that teleports the target to a random walkable tile nearby.
/// </summary>
public class TeleportRandomSpell : SpellTemplate
{
    protected int teleportMaxRange;

    private static readonly string I18N_TELEPORT_FAILED = "spell.teleport.failed";

    private static readonly string I18N_LEVE_DOES_NOT_ALLOW_TELEPORTATION = "spell.teleport.not.allowed";

    /// <summary>
    /// The school is fixed to Arcane. The spell targets entities standing on tiles, including the
    /// caster, and the target tile may be occupied.
    /// </summary>
    public TeleportRandomSpell(SpellTemplate.Id id, int manaCost, int baseMinRange, int baseMaxRange, 
		int teleportMaxRange): base(id, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Arcane)
    {
        this.teleportMaxRange = teleportMaxRange;
        this.canTargetSelf = true;
        this.targetTileNeedsToBeFree = false;
        this.targetsEntitiesOnly = true;
        this.targetsTiles = true;
    }

    //OVERRIDES
    public int GetNumTries(Entity actor, int spellLevel)
    {
        float actorSP = Formulas.GetSpellPowerModifier(actor);
        // For example, spell power 1 and level 2 give round(7 + 2 + 2) = 11 sampling attempts.
        return Mathf.RoundToInt(7 + 2 * actorSP + spellLevel);
    }

    public float GetActualMaxDistance(Entity actor, int spellLevel)
    {
        float actorSP = Formulas.GetSpellPowerModifier(actor);
        // Range scales with spell power and adds 1 per level above 1. For example, range 5, power
        // 1.2 and level 3 give 6 + 2 = 8.
        return this.teleportMaxRange * actorSP + (spellLevel - 1);
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        Entity target = targetTile.entity;

        bool dodged = false;
        if (target != actor)
        {
            // Casting on oneself cannot be dodged. A dodge skips the teleport but still returns a
            // successful cast below.
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(target, actor, spellLevel);
        }

        if (!dodged)
        {
            float maxDistance = this.GetActualMaxDistance(actor, spellLevel);
            int numTries = this.GetNumTries(actor, spellLevel);
            bool critical = Formulas.SpellWasCritical(actor);

            if (critical)
            {
                // A critical doubles the distance before rounding. For example, 8 becomes 16.
                maxDistance = maxDistance * 2;
            }

            Level level = GameManager.instance.GetCurrentLevel();

            if (level.GetCorrespondingLevelMetaInfo().AllowsTeleportation())
            {
                Tile chosenTargetTile = null;

                // Each try samples one tile; an unwalkable pick is reset to null, so after the
                // loop a non-null tile means success.
                while (numTries-- > 0)
                {
                    chosenTargetTile = level.GetAnyTileWithinRange(target.tile, Mathf.RoundToInt(maxDistance));
                    if (chosenTargetTile.EntityCanWalkTo())
                    {
                        break;
                    }
                    else
                    {
                        chosenTargetTile = null;
                    }
                }

                if (chosenTargetTile != null)
                {
                    // Pending moves are cleared so the target does not resume an old path from its
                    // new position.
                    target.ClearMovementQueue(target.GetUniqueId());

                    // The actual move is deferred to the coroutine; the cast returns before the
                    // target has moved.
                    GameManager.instance.StartCoroutine(this.ChangePositionSubrutine(target, chosenTargetTile, 1));

                    GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.TELEPORTATION, target.gameObject);
                }
                else
                {
                    if (actor != null)
                    {
                        actor.uiDynamicWorldTextGroup.GenericInform(I18N_TELEPORT_FAILED);
                    }
                }
            }
            else
            {
                actor.uiDynamicWorldTextGroup.GenericInform(I18N_LEVE_DOES_NOT_ALLOW_TELEPORTATION);
                // A level without teleportation is the only outcome reported as a failed cast,
                // with an energy value of -1.
                return new ActionResult(false, -1, ActionType.SpellCast);
            }
        }
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private IEnumerator ChangePositionSubrutine(Entity target, Tile location, float time)
    {
        // Locks the target's scheduling for the duration so it cannot act between the animation
        // and the move; every path through the coroutine reaches the unlock at its end.
        GameManager.instance.entityScheduler.LockShedulling(target.GetUniqueId());
        // Waits only when the animation is actually shown.
        if (GraphicsManager.ShouldDisplayAnimationAndWait(target == null ? null : target.tile, location))
        {
            yield return new WaitForSeconds(time);
        }

        if (target is NPC)
        {
            (target as NPC).currentTarget = null;
        }

        target.ChangePositionTo(location);
        target.UpdateLoS();

        // The achievement fires for a player teleported at 20% health or less.
        if (target is Player && target.GetHPtoMaxHPRatio() <= 0.2f)
        {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LOCATION_LOCATION);
        }

        GameManager.instance.entityScheduler.UnlockShedulling(target.GetUniqueId());
    }

    #region DESCRTIPTION
    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string description = LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        // Inserts the uncritical maximum distance between the ".1" and ".2" localized texts.
        description += GetActualMaxDistance(e, spellLevel).ToString();
        description += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        return description;
    }
    #endregion
}

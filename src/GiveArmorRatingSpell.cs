/*
 * Defines a buff spell that adds a temporary additive armor modifier to one friendly entity. The
 * strength and the duration both scale with the caster's spell power and the spell level. Casting
 * starts a coroutine that freezes the target's scheduling, optionally plays a cast effect and
 * waits, then attaches an ArmorChangeAdditiveEffect and releases the target. The same modifier id
 * is used in three places: targeting rejects entities that already carry it, and both AI routines
 * skip such entities. As a result, the buff cannot be stacked through this spell.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GiveArmorRatingSpell : SpellTemplate, IUsesSustainedArcaneThreadStrength
{
    /// <summary>
    /// Flat armor bonus before scaling; 20 unless replaced through WithSpecifics.
    /// </summary>
    private int baseArmorRatingFlatIncrease;
    /// <summary>
    /// Armor added per spell level before the power scaling; 5 by default.
    /// </summary>
    private int spellLevelAdditiveMultiplier;
    /// <summary>
    /// Modifier id stamped on the applied effect and checked by TargetValid and the AI filters to
    /// keep a second copy off the same entity.
    /// </summary>
    private ModifierId modifierAdquiredOnTarget;
    private StatusEffect.Id statusEffectOnTarget;
    private BaseSpecialEffect.Id specialFXToAttach;
    private BaseSpecialEffect.Id specialEffectOnCast;
    private float castFXTime;
    private Action onHitFX;
    /// <summary>
    /// Base duration, later scaled by spell power and level in GetDuration.
    /// </summary>
    private int itemBaseTTL;

    public GiveArmorRatingSpell(SpellTemplate.Id spellId, int manaCost, int baseMinRange, int baseMaxRange, int baseTTL,
        SpellTemplate.SchoolType schoolType, ModifierId modifierId, StatusEffect.Id buffId) :
        base(spellId, manaCost, baseMinRange, baseMaxRange, schoolType)
    {
        this.modifierAdquiredOnTarget = modifierId;
        this.statusEffectOnTarget = buffId;
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = true;
        targetsTiles = true;
        this.itemBaseTTL = baseTTL;
        baseArmorRatingFlatIncrease = 20;
        spellLevelAdditiveMultiplier = 5;
        specialFXToAttach = BaseSpecialEffect.Id.NONE;
        specialEffectOnCast = BaseSpecialEffect.Id.NONE;
    }

    /// <summary>
    /// Fluent setter meant to be chained after construction; it replaces both armor constants and
    /// returns the same instance.
    /// </summary>
    public GiveArmorRatingSpell WithSpecifics(int amountOfArmorRating, int spellLevelAdditiveMultiplier)
    {
        this.spellLevelAdditiveMultiplier = spellLevelAdditiveMultiplier;
        this.baseArmorRatingFlatIncrease = amountOfArmorRating;

        return this;
    }

    /// <summary>
    /// Fluent setter for visuals. The cast effect and castFXTime only matter when animations are
    /// shown; specialFXToAttach is handed to the armor effect itself.
    /// </summary>
    public GiveArmorRatingSpell WithSpecialFXSpecifics(BaseSpecialEffect.Id specialEffectOnCast,
        float castFXTime, BaseSpecialEffect.Id specialFXToAttach = BaseSpecialEffect.Id.NONE)
    {
        this.specialEffectOnCast = specialEffectOnCast;
        this.specialFXToAttach = specialFXToAttach;
        this.castFXTime = castFXTime;

        return this;
    }

    /// <summary>
    /// Adds two rules to the base checks: the tile must hold an entity, and that entity must not
    /// already have this spell's modifier.
    /// </summary>
    public override bool TargetValid(Entity actor, Tile targetTile, int spellLevel)
    {
        return base.TargetValid(actor, targetTile, spellLevel) && targetTile.entity != null &&
            !targetTile.entity.HasTemporalModifier(modifierAdquiredOnTarget);
    }

    /// <summary>
    /// Computes round(power * (flat + level * perLevel)). With the defaults, power 1.0 and level 3:
    /// 20 + 3 * 5 = 35. With power 1.2 the result is 42.
    /// </summary>
    protected int GetArmorRatingIncrease(Entity actor, int spellLevel)
    {
        return Mathf.RoundToInt(Formulas.GetSpellPowerModifier(actor) * 
            (baseArmorRatingFlatIncrease + spellLevel * spellLevelAdditiveMultiplier));
    }

    /// <summary>
    /// Computes round(ttl * power * (1 + (level - 1) * 0.2)), so level 1 gives no level bonus.
    /// Example: ttl 10, power 1.0, level 3 gives 10 * 1.4 = 14.
    /// </summary>
    private int GetDuration(Entity actor, int spellLevel)
    {
        return Mathf.RoundToInt(itemBaseTTL * Formulas.GetSpellPowerModifier(actor) * (1f + ((spellLevel-1) * 0.2f)));
    }

    /// <summary>
    /// The buff lands later, inside the coroutine. The action is still reported as a successful
    /// cast at the normal energy cost right away, even when the target tile is empty.
    /// </summary>
    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        Entity target = targetTile.entity;

        if (target != null)
        {
            GameManager.instance.StartCoroutine(SpellCastCoroutine(actor, target, spellLevel, fromItem));
        }
        else
        {
            Debug.LogError("Spell should be configure to avoid null entities at this point");
        }
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Entity target, int spellLevel, bool fromItem)
    {
        // Freezes the target's turns so it cannot act between the cast animation and the moment
        // the modifier is attached; it is unlocked at the end of the coroutine.
        GameManager.instance.entityScheduler.LockShedulling(target.GetUniqueId());

        // Waits only if the effect is visible to the viewer and a cast effect was configured;
        // otherwise the buff applies in the same frame.
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, target.tile) &&
            specialEffectOnCast != BaseSpecialEffect.Id.NONE)
        {
            GameManager.instance.fxManager.CreateFXAndAttach(specialEffectOnCast, target.gameObject);
            yield return new WaitForSeconds(castFXTime);
        }

        // Amount and duration are computed here, after the wait, from the caster's current spell
        // power. The stack count is 1, and the effect is tied to the same modifier id used for
        // filtering.
        BaseTemporalModifier effect = new ArmorChangeAdditiveEffect(statusEffectOnTarget,
                GetArmorRatingIncrease(actor, spellLevel), GetDuration(actor, spellLevel), 1, modifierAdquiredOnTarget, 
                target, !fromItem, specialFXToAttach);

        // Records which spell produced the modifier before it is attached to the target.
        effect.SetSpellTemplateThatCastedIt(GetId());
        target.AddTemporalModifier(effect);

        GameManager.instance.entityScheduler.UnlockShedulling(target.GetUniqueId());
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// Only runs while the NPC has a current target. It then buffs the lowest-HP-ratio ally (the
    /// caster included) that lacks the buff. Only that single candidate is tried: if CastIfPosible
    /// refuses, it returns false without trying the next ally.
    /// </summary>
    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
        avoidCastingForNTicks = 0;

        if (e.currentTarget != null)
        {
            Entity bestCandidate = null;
            List<Entity> sortedFriends = new List<Entity>();
            sortedFriends.Add(e);

            foreach (Entity viewEntity in e.entitiesInView)
            {
                // Allies are any visible entity the NPC does not treat as an enemy, excluding
                // Object-tier entities.
                if (!e.IsEnemy(viewEntity) && viewEntity.entityTier.id != EntityTier.Id.Object)
                {
                    sortedFriends.Add(viewEntity);
                }
            }

            sortedFriends = sortedFriends.FindAll(friend => !friend.HasTemporalModifier(modifierAdquiredOnTarget));
            // Sorts ascending by HP ratio, so the most hurt ally is picked first; equal ratios
            // compare as equal.
            sortedFriends.Sort((e1, e2) => e1.GetHPtoMaxHPRatio().CompareTo(e2.GetHPtoMaxHPRatio()));

            if (sortedFriends.Count > 0)
            {
                bestCandidate = sortedFriends[0];
            }

            if (bestCandidate != null)
            {
                return CastIfPosible(e, e, bestCandidate.tile, spellLevel);
            }
        }

        return false;
    }

    public override bool HasAIUsageRaiting()
    {
        return true;
    }

    /// <summary>
    /// Rates the spell 98 against an enemy whose max HP exceeds its max mana, and 40 otherwise. The
    /// rating drops to 0 when there is no current target or when every candidate ally already has
    /// the buff. Both constants already fall within the 0–100 clamp.
    /// </summary>
    public override int GetAIUsageRaiting(NPC actor, int spellLevel)
    {
        Entity enemy = actor.currentTarget;
        int raiting = 0;

        if (enemy != null)
        {
            if (enemy.maxHitPoints > enemy.maxMana)
            {
                raiting = 98;
            }
            else
            {
                raiting = 40;
            }

            List<Entity> sortedFriends = new List<Entity>();
            sortedFriends.Add(actor);

            foreach (Entity viewEntity in actor.entitiesInView)
            {
                if (!actor.IsEnemy(viewEntity) && viewEntity.entityTier.id != EntityTier.Id.Object)
                {
                    sortedFriends.Add(viewEntity);
                }
            }

            sortedFriends = sortedFriends.FindAll(friend => !friend.HasTemporalModifier(modifierAdquiredOnTarget));
            
            if (sortedFriends.Count > 0)
            {
                return Mathf.Clamp(raiting, 0, 100);
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription);
        
        message += GetArmorRatingIncrease(e, spellLevel);

        return message;
    }

    /// <summary>
    /// Fixed cost of 2 reported to the sustained-arcane-thread mechanic, independent of level or
    /// caster.
    /// </summary>
    public int GetSustainedArcaneThreadStrengthUsed()
    {
        return 2;
    }
}

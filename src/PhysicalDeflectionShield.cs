/*
 * Shields a single entity with a temporary physical deflection effect. TargetValid requires an
 * entity on the tile that does not already carry this shield. DoSpellCast attaches a
 * PhysicalDeflectionShieldEffect whose length comes from GetTTL. The AI casts it only on itself.
 * The shield takes up one unit of sustained arcane thread strength.
 */
using UnityEngine;
using System;
using SmartLocalization;

public class PhysicalDeflectionShield : SpellTemplate, IUsesSustainedArcaneThreadStrength {

    private int ttl;

    public PhysicalDeflectionShield(int manaCost, int baseMinRange, int baseMaxRange, 
            int ttl) :
        base(SpellTemplate.Id.PhysicalDeflectionShield, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Arcane) {

        this.ttl = ttl;

        this.canTargetSelf = true;
        this.targetTileNeedsToBeFree = false;
        this.targetsEntitiesOnly = true;
        this.targetsTiles = true;
    }

    public override bool TargetValid(Entity actor, Tile targetTile, int spellLevel) {
        // An entity that already holds a modifier with this id is not a valid target, so the
        // shield cannot be stacked or refreshed while it is active.
        return base.TargetValid(actor, targetTile, spellLevel) && targetTile.entity != null &&
            targetTile.entity.GetTemporalModifier(
                            TemporalModifierType.ImmuneToDamageType, 
                            ModifierId.PhysicalDeflectionShield
                       ) == null;
    }

    private int GetTTL(Entity actor, int spellLevel) {
        // The base lifetime plus half the spell level, scaled by spell power influence. For
        // example, base 6, level 4 and influence 0 give round(8 * 1) = 8 turns.
        return Mathf.RoundToInt((ttl + (spellLevel/2.0f)) * (1+ Formulas.GetSpellPowerInfluence(actor)*.45f));
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        Entity target = targetTile.entity;
        if (target != null) {
            int ttl = GetTTL(actor, spellLevel);
            BaseTemporalModifier modifier = new PhysicalDeflectionShieldEffect(ModifierId.PhysicalDeflectionShield, ttl, target);
            modifier.SetSpellTemplateThatCastedIt(GetId());
            target.AddTemporalModifier(modifier);
        }
        else {
            Debug.LogError("Spell should be configure to avoid null entities at this point");
        }

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost,  ActionType.SpellCast);
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    // PhysicalDeflectionShield
    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        // The AI checks and casts on its own tile only. After a successful cast it skips the spell
        // for 3 to 6 ticks.
        if (this.TargetValid(e, e.tile, spellLevel)) {
            bool cast = CastIfPosible(e, e, e.tile, spellLevel);
            if (cast) {
                avoidCastingForNTicks = UnityEngine.Random.Range(3, 7);
            }
            return cast;
        }
        return false;
    } 

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string msg = LanguageManager.Instance.GetTextValue(i18nSpellDescription);
        msg += GetTTL(e, spellLevel).ToString();
        return msg;

    }

    /// <summary>
    /// Each active shield uses one unit of sustained arcane thread strength.
    /// </summary>
    public int GetSustainedArcaneThreadStrengthUsed() {
        return 1;
    }
}

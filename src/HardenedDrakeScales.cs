/*
 * A passive talent that, while enabled, grants immunity to a set of damage types and ignores a
 * flat amount of incoming damage. That amount grows in steps with the owner's level. It registers
 * under both the immunity and the damage-reduction modifier types.
 */
using System.Collections.Generic;
using UnityEngine;

public class HardenedDrakeScales : PassiveTalent, IImmuneToDamageTypeModifier, IIgnoreDamageFromAnySource
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.ImmuneToDamageType, FixedModifierType.AnyDamageReduction };

    private HashSet<DamageType.Id> immunities;
    private int baseDmgReduction;
    private int damageShruggedPerLevel;
    private int levelsToShruggedIncrease;

    public HardenedDrakeScales(TalentRepository.TalentId talentId, string i18nKey, string iconResource) : base(talentId, i18nKey, iconResource, 1)
    {
        immunities = new HashSet<DamageType.Id>();
    }

    public HardenedDrakeScales WithSpecifics(DamageType.Id[] immunities, int baseDmgReduction, int damageShruggedPerLevel, int levelsToShruggedIncrease)
    {
        // UnionWith merges into the existing set, so calling this twice accumulates immunities and
        // ignores duplicates.
        this.immunities.UnionWith(immunities);
        this.baseDmgReduction = baseDmgReduction;
        this.damageShruggedPerLevel = damageShruggedPerLevel;
        this.levelsToShruggedIncrease = levelsToShruggedIncrease;
        return this;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.HardenedDrakeScales;
    }

    public bool IgnoredAllDamage(Entity entity)
    {
        // This talent never ignores damage outright; it only reduces it through GetDamageIgnored.
        return false;
    }

    public int GetDamageIgnored(Entity entity)
    {
        if (IsTalentEnabled(entity))
        {
            // The level is divided and truncated into whole steps. Example: base 2, 1 per step, 5
            // levels per step, level 12 gives 2 + 1*2 = 4.
            return baseDmgReduction + damageShruggedPerLevel * (int)((float)entity.level / levelsToShruggedIncrease);
        }
        return 0;
    }

    public HashSet<DamageType.Id> GetInmunities(Entity e)
    {
        if (IsTalentEnabled(e))
        {
            // The live set is returned, so a caller that modifies it changes this talent's
            // immunities.
            return immunities;
        }
        else
        {
            // When the talent is disabled, a new empty set is returned on each call.
            return new HashSet<DamageType.Id>();
        }
    }
}

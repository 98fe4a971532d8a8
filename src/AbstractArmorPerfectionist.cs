/*
 * Armor-based damage reduction talent. When an entity's armor coverage reaches minArmorCoverage,
 * GetDamageIgnored gives a flat reduction that grows with entity level, and IgnoredAllDamage can
 * roll to cancel a hit entirely. Both go through MeetsConditions first, so an entity below the
 * threshold gets neither.
 */
using UnityEngine;
public class AbstractArmorPerfectionist : PassiveTalent, IIgnoreDamageFromAnySource
{

    /// <summary>
    /// Fate value at which the chance reaches half of the cap.
    /// </summary>
    private static readonly float IGNORE_DAMAGE_CHANCE_FACTOR = 200;
    private static readonly float IGNORE_DAMAGE_CHANCE_CAP = 0.7f;
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.AnyDamageReduction };

    protected int baseDmgReduction, perLevelDmgReduction;
    protected float levelsPerReduction;
    protected bool hasChanceToIgnoreAllDamage;

    /// <summary>
    /// Default coverage threshold; WithSpecifics replaces it.
    /// </summary>
    protected float minArmorCoverage = 0.5f;

    public AbstractArmorPerfectionist(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
    }
    protected AbstractArmorPerfectionist(string i18nKey, string iconResource, int talentLvl) : this(TalentRepository.TalentId.ARMOR_PERFECTIONIST, i18nKey, iconResource, talentLvl)
    {
    }

    /// <summary>
    /// Builder-style setter returning this; it leaves hasChanceToIgnoreAllDamage as it was.
    /// </summary>
    public AbstractArmorPerfectionist WithSpecifics(int baseDmgReduction, int perLevelDmgReduction, float levelsPerReduction, float minArmorCoverage)
    {
        this.baseDmgReduction = baseDmgReduction;
        this.perLevelDmgReduction = perLevelDmgReduction;
        this.levelsPerReduction = levelsPerReduction;
        this.minArmorCoverage = minArmorCoverage;
        return this;
    }


    public bool IgnoredAllDamage(Entity entity)
    {
        if (MeetsConditions(entity) && hasChanceToIgnoreAllDamage)
        {
            float relFate = entity.GetCurrentAttributes().fate;
            // Rises toward the 0.7 cap as fate grows: fate 200 gives 200/400*0.7 = 0.35, and fate
            // 0 gives 0.
            float ignoreAllDamageChance = (relFate / (relFate + IGNORE_DAMAGE_CHANCE_FACTOR)) * IGNORE_DAMAGE_CHANCE_CAP;
            return Random.value < ignoreAllDamageChance;
        }
        return false;
    }

    public int GetDamageIgnored(Entity entity)
    {
        if (MeetsConditions(entity))
        {
            // Counts only whole steps of levelsPerReduction: with base 3, 1 per step and 6 levels
            // per step, level 20 gives 3 + 1*(int)3.33 = 6.
            return baseDmgReduction + (perLevelDmgReduction * (int)(entity.level / levelsPerReduction));
        }
        return 0;
    }

    public bool MeetsConditions(Entity e)
    {
        return Formulas.GetEntityArmorCoverage(e) >= minArmorCoverage;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.ArmorPerfectionist;
    }
}

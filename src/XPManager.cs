/*
 * Computes the experience needed per level and the experience granted for kills and actions.
 * GetXPForLevel fills a cached table lazily from its last two entries. GetXPValue scales a base
 * amount by the victim's level and tier, then by a modifier summed from difficulty, soul
 * enhancements, item modifiers and the victim's own experience modifiers. The constructor seeds
 * the table and rebuilds the static tier multipliers, so an instance must exist before GetXPValue
 * reads them.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
public class XPManager
{
    private static readonly float XP_REQ_INC_PER_LVL = 0.475f;

    private static readonly long LVL_2_XP_REQ = 300;

    private static readonly float BASE_XP_AWARDED_PER_LEVEL = 4.75f;
    private static readonly int BASE_XP_AWARDED = 15;

    public static readonly float SUMMON_KILL_MODIFIER = 0.8f;

    private List<long> xpPerLevel = new List<long>(100);
    public static Dictionary<EntityTier, float> xpMultiplierByEntityTier;

    public XPManager()
    {
        // Levels 0 and 1 need nothing and level 2 needs 300; every later entry is derived from
        // these.
        xpPerLevel.Add(0);
        xpPerLevel.Add(0);
        xpPerLevel.Add(LVL_2_XP_REQ);

        xpMultiplierByEntityTier = new Dictionary<EntityTier, float>();
        xpMultiplierByEntityTier.Add(EntityTier.Object, 0);
        xpMultiplierByEntityTier.Add(EntityTier.Spawn, 0.5f);
        xpMultiplierByEntityTier.Add(EntityTier.Common, 1);
        xpMultiplierByEntityTier.Add(EntityTier.Uncommon, 1.5f);
        xpMultiplierByEntityTier.Add(EntityTier.Rare, 1.8f);
        xpMultiplierByEntityTier.Add(EntityTier.Epic, 2.5f);
        xpMultiplierByEntityTier.Add(EntityTier.Champion, 3);
        xpMultiplierByEntityTier.Add(EntityTier.Boss, 6);
    }
    public long GetXPForLevel(int level)
    {
        if (xpPerLevel.Count > level)
        {
            return xpPerLevel[level];
        }
        // Computing level-2 and then level-1 fills every lower index first, so the Add below lands
        // exactly at index level. Level 3 is 300 + 300*(1 + sqrt(0.475/3)) = 719.37, stored as
        // 719; level 4 is 719 + 419*(1 + sqrt(0.475/4)), which gives 1282.
        long prev2 = GetXPForLevel(level - 2);
        long prev = GetXPForLevel(level - 1);
        long nextXP = (long)Math.Round(prev + (prev - prev2) * (1.0f + Mathf.Sqrt(XP_REQ_INC_PER_LVL / level)));
        xpPerLevel.Add(nextXP);
        return nextXP;
    }

    public int GetXPValue(Entity perpetrator, Entity entity)
    {
        float modifierToApply = 1.0f;
        if (perpetrator != null && perpetrator is Player) //pass in null for debuffs etc
        {
            // A Player killer starts from the difficulty's XP factor instead of 1.
            modifierToApply = ((Player)perpetrator).GetDifficulty().GetXPGainModifier();

            // Only one enhancement counts: MoreXPII is checked first, and MoreXPI only when
            // MoreXPII is inactive; each adds its multiplier minus one.
            if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.MoreXPII))
            {
                modifierToApply += ((MoreXPEnhancement)SoulEnhancement.GetById(SoulEnhancement.Id.MoreXPII)).xpMultiplier - 1;
            }
            else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.MoreXPI))
            {
                modifierToApply += ((MoreXPEnhancement)SoulEnhancement.GetById(SoulEnhancement.Id.MoreXPI)).xpMultiplier - 1;
            }
        }

        if (perpetrator != null)
        {
            foreach (Dictionary<ModifierType, HashSet<IModifier>> modifiersByType in perpetrator.itemModifiersByItemUniqueIdAndType.Values)
            {

                if (modifiersByType != null
                    && modifiersByType.ContainsKey(TemporalModifierType.ChangeXP))
                {
                    modifierToApply += ModifiersUtils.GetValueToAddForFloats(perpetrator, modifiersByType[TemporalModifierType.ChangeXP]);
                }
            }
        }

        // The victim's own experience modifiers add to the same total.
        foreach (var modifier in entity.GetFixedModifiers(FixedModifierType.ChangeExperienceModifier))
        {
            if (modifier != null && modifier is IChangeExperience)
            {
                modifierToApply += ((IChangeExperience)modifier).GetExpirienceModifier(entity);
            }
        }
        int baseVal = 0;
        if (entity.entityTier.id != EntityTier.Id.Object)
        {
            baseVal = BASE_XP_AWARDED;
        }

        // The tier multiplier scales only the level part, not the base 15: a level 4 Rare at
        // modifier 1 gives 15 + 4*4.75*1.8 = 49.2, rounded to 49. The Object tier gets base 0 and
        // multiplier 0, so it gives nothing.
        return Mathf.RoundToInt((baseVal + (entity.level * BASE_XP_AWARDED_PER_LEVEL) * (float)xpMultiplierByEntityTier[entity.entityTier]) * modifierToApply);
    }

    public static int GetXPForAction(int dangerLevel, float xpModifier)
    {
        // Same base formula with dangerLevel in place of level and no tier multiplier: danger 4 at
        // modifier 1.5 gives (15 + 19)*1.5 = 51.
        return Mathf.RoundToInt((BASE_XP_AWARDED + dangerLevel * BASE_XP_AWARDED_PER_LEVEL) * xpModifier);
    }
}

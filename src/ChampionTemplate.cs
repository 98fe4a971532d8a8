/*
 * Holds the multipliers and increments that turn an ordinary NPC into a champion. BuildFromBase
 * returns a fixed preset for each Base value. AttributesAndBaseStatsTo applies a preset to an
 * NPC's attributes, max hit points, max mana and arcane threads. FilterBaseAcordingToEntityLevel
 * narrows the presets a caller may choose from according to the dungeon danger level.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChampionTemplate
{
    public readonly static int INC_ITEM_DROP_LEVEL = 5;
    public enum Base
    {
        Tank, Fast, Fighter, Average, AttributesMaster, BigManaPool
    }

    public float hpMod;
    public float manaMod;

    public float attributesMod;
    public float damageMod;

    public float rewardsMod;
    public float xpMod;

    public float speedMod;
    public int arcaneThreadsInc;

    private static float BASE_HP_INC_PER_LEVEL = 8;

    public ChampionTemplate(float hpMod, float manaMod, float attributesMod, float damageMod, float rewardsMod, float xpMod, float speedMod, int arcaneThreadsInc)
    {
        this.hpMod = hpMod;
        this.attributesMod = attributesMod;
        this.damageMod = damageMod;
        this.rewardsMod = rewardsMod;
        this.xpMod = xpMod;
        this.speedMod = speedMod;
        this.manaMod = manaMod;
        this.arcaneThreadsInc = arcaneThreadsInc;
    }

    /// <summary>
    /// Constructor argument order is hp, mana, attributes, damage, rewards, xp, speed, arcane
    /// threads. Every named Base value has a case, so null is returned only for an integer cast to
    /// Base outside the enum.
    /// </summary>
    public static ChampionTemplate BuildFromBase(Base baseTemplate)
    {
        switch (baseTemplate)
        {
            case Base.Tank:
                return new ChampionTemplate(5f, 1.25f, 1.2f, 1.1f, 4f, 3.5f, 1f, 1);
            case Base.Fast:
                return new ChampionTemplate(3f, 1.25f, 1.2f, 0.8f, 4f, 3.5f, 1.6f, 1);
            case Base.Fighter:
                return new ChampionTemplate(3.5f, 1.25f, 1.3f, 1.4f, 4f, 3.5f, 1f, 1);
            case Base.Average:
                return new ChampionTemplate(3.5f, 1.45f, 1.5f, 1.2f, 4f, 3.5f, 1.3f, 2);
            case Base.AttributesMaster:
                return new ChampionTemplate(3f, 1.35f, 2f, 1.15f, 4f, 3.5f, 1f, 2);
            case Base.BigManaPool:
                return new ChampionTemplate(3f, 2f, 1.5f, 1f, 4f, 3.5f, 1f, 3);
        }

        Debug.LogError("No base campion template for " + baseTemplate);
        return null;
    }

    //Call me before updating the npc to it's new level
    public void AttributesAndBaseStatsTo(NPC npc)
    {
        npc.fixedAttributes.MultiplyBy(attributesMod);
        // The level bonus is added before the multiplier: with max HP 20, level 4 and hpMod 5, the
        // result is ceil((20 + 2 * 8) * 5) = 180.
        npc._maxHitPoints = Mathf.CeilToInt((npc._maxHitPoints + Mathf.Sqrt(npc.level) * BASE_HP_INC_PER_LEVEL) * hpMod);
        npc._maxMana = Mathf.CeilToInt(npc._maxMana * manaMod);
        // Arcane threads are increased by a fixed amount rather than multiplied.
        npc._maxArcaneThreads += arcaneThreadsInc;
    }

    public static List<Base> FilterBaseAcordingToEntityLevel(LevelMetaInfo levelMetaInfo, Base[] options)
    {
        List<Base> newList = new List<Base>();
        foreach (Base b in options)
        {
            // Fighter is allowed only when the danger level is above 8, and Fast only when it is
            // above 12. At level 10, the options {Tank, Fighter, Fast} become {Tank, Fighter}.
            if (b != Base.Fighter || levelMetaInfo.dungeonDangerLevel > 8)
            {
                if (b != Base.Fast || levelMetaInfo.dungeonDangerLevel > 12)
                {
                    newList.Add(b);
                }
            }
        }

        // When every option is filtered out, all options are returned, so the result is empty only
        // if options was empty.
        if (newList.Count <= 0)
        {
            newList.AddRange(options);
        }

        return newList;
    }
}

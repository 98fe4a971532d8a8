/*
 * Stores a champion loot multiplier for a circumstantial enhancement. It defaults to 1, a neutral
 * factor, and the setter returns this so it can be chained after construction.
 */
using UnityEngine;

public class ChampionLootEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float avgChampionLootIncMultiplier;

    public ChampionLootEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        avgChampionLootIncMultiplier = 1;
    }

    public ChampionLootEnhancement SetAvgChampionLootIncMultiplier(float avgChampionLootIncMultiplier)
    {
        this.avgChampionLootIncMultiplier = avgChampionLootIncMultiplier;
        return this;
    }
}

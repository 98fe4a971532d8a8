/*
 * Holds two loot tuning values, a chance and an amount, that stay zero unless SetSpecifics is
 * called. Nothing here applies them, so other code must read and interpret them.
 */
using UnityEngine;

public class AnimalLootEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float avgLootChance;
    public float avgLootAmount;

    public AnimalLootEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.avgLootChance = 0;
        this.avgLootAmount = 0;
    }

    public AnimalLootEnhancement SetSpecifics(float avgLootChance, float avgLootAmount)
    {
        this.avgLootChance = avgLootChance;
        this.avgLootAmount = avgLootAmount;
        return this;
    }
}

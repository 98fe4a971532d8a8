/*
 * Stores a loot level increase as an int. Its default is 1, not 0, so an instance built without
 * the setter still carries an increase of one.
 */
using UnityEngine;

public class LootQualityEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public int lootLevelIncrease;

    public LootQualityEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.lootLevelIncrease = 1;
    }

    public LootQualityEnhancement SetLootLevelIncrease(int lootLevelIncrease)
    {
        this.lootLevelIncrease = lootLevelIncrease;
        return this;
    }
}

using System.Collections.Generic;
using UnityEngine;

public static class WeightedRandomGenerator<T> where T : IWeightedRandomItem
{
    /// <summary>
    /// Picks among the items whose level bounds hold the level, each with a chance proportional to
    /// its weight. Returns null when no item is eligible.
    /// </summary>
    public static T Generate(List<T> items, int level)
    {
        List<T> eligible = items.FindAll(item => item.GetMinLevel() <= level && level <= item.GetMaxLevel());
        int totalWeight = 0;
        foreach (T item in eligible)
        {
            totalWeight += item.GetDistributionWeight();
        }
        if (totalWeight <= 0)
        {
            return default(T);
        }
        int roll = Random.Range(0, totalWeight);
        foreach (T item in eligible)
        {
            roll -= item.GetDistributionWeight();
            if (roll < 0)
            {
                return item;
            }
        }
        return default(T);
    }
}

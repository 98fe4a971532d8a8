/*
 * Weighted random entry with a minimum and maximum level and a distribution weight.
 */
using UnityEngine;

public interface IWeightedRandomItem
{
    int GetMinLevel();
    int GetMaxLevel();
    int GetDistributionWeight();
}

/*
 * Stores an item amount multiplier that is 1 by default.
 */
using UnityEngine;

public class ShoppingSpree : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float itemAmountMultiplier;

    public ShoppingSpree(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.itemAmountMultiplier = 1;
    }

    public ShoppingSpree SetItemAmountIncrease(float amount)
    {
        // The setter takes the increase, not the multiplier: 0.5 gives 1 + 0.5 = 1.5, and 0 keeps
        // 1.
        this.itemAmountMultiplier = 1 + amount;
        return this;
    }
}

/*
 * Stores a ferry price multiplier that defaults to 1; SetDiscount derives it from a discount
 * fraction.
 */
using UnityEngine;

public class FerryDiscountsEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float finalPriceMultiplier;

    public FerryDiscountsEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.finalPriceMultiplier = 1;
    }

    public FerryDiscountsEnhancement SetDiscount(float amount)
    {
        // A discount of 0.2 gives 1 - 0.2 = 0.8, and a discount of 0 keeps 1.
        this.finalPriceMultiplier = 1 - amount;
        return this;
    }
}

/*
 * Stores a shop discount multiplier that defaults to 1. Unlike the ferry setter, this setter
 * stores the value as given instead of deriving it from 1 - amount.
 */
using UnityEngine;

public class ShoppingDiscountsEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float discountMultiplier;

    public ShoppingDiscountsEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        discountMultiplier = 1;
    }

    public ShoppingDiscountsEnhancement SetDiscountMultiplier(float discountMultiplier)
    {
        this.discountMultiplier = discountMultiplier;
        return this;
    }
}

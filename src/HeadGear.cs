/*
 * Head-slot armor built with the headgear armor type; CopyInto accepts only HeadGear recipients
 * and passes field copying on to Armor, and Clone keeps the type.
 */
using System;

public class HeadGear : Armor
{
    public HeadGear(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.HeadGear as ArmorType, name) {}

    public HeadGear()
    {
    }

    public override void CopyInto(Item recipient)
    {
        HeadGear barechestRecipient = recipient as HeadGear;
        if (barechestRecipient == null)
        {
            throw new ArgumentException("target is not a HeadGear");
        }
        
        base.CopyInto(barechestRecipient);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }
}

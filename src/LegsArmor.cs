/*
 * Leg-slot armor built with the legs armor type; CopyInto accepts only LegsArmor recipients and
 * passes field copying on to Armor, and Clone keeps the type.
 */
using System;

public class LegsArmor : Armor
{
    public LegsArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Legs as ArmorType, name) {}

    public LegsArmor()
    {
    }

    public override void CopyInto(Item recipient)
    {
        LegsArmor barechestRecipient = recipient as LegsArmor;
        if (barechestRecipient == null)
        {
            throw new ArgumentException("target is not a LegsArmor");
        }
        
        base.CopyInto(barechestRecipient);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }
}

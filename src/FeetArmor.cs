/*
 * Feet-slot armor built with the feet armor type. It adds a constructor from saved armor data, and
 * its CopyInto accepts only FeetArmor recipients before passing the shared armor copy to Armor.
 */
using System;
using Newtonsoft.Json;

public class FeetArmor : Armor
{
    public FeetArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Feet as ArmorType, name) {}

    public FeetArmor()
    {
    }

    public FeetArmor(JsonArmor jsonArmor) : base(jsonArmor)
    {
    }

    public override void CopyInto(Item recipient)
    {
        FeetArmor darkTideBootsRecipient = recipient as FeetArmor;
        if (darkTideBootsRecipient == null)
        {
            throw new ArgumentException("target is not a FeetArmor");
        }
        
        base.CopyInto(darkTideBootsRecipient);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }
}

/*
 * Waist armor piece whose armor type is Waist. When copied, it checks that the recipient is also a
 * WaistArmor before Armor copies the shared fields, and its parameterless constructor serves
 * serialization.
 */
using System;

public class WaistArmor : Armor
{
    public WaistArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Waist as ArmorType, name)
    {
    }

    public WaistArmor() : base()
    {
        //For serializator
    }

    public override void CopyInto(Item recipient)
    {
        WaistArmor wa = recipient as WaistArmor;
        if (wa == null)
        {
            throw new ArgumentException("target is not a WaistArmor");
        }

        base.CopyInto(wa);
    }

    public override Item Clone()
    {
        return Item.DeepCopy<WaistArmor>(this);
    }
}

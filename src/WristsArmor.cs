/*
 * Wrist armor piece whose armor type is Wrists. When copied, it checks that the recipient is also
 * a WristsArmor before Armor copies the shared fields, and its parameterless constructor serves
 * serialization.
 */
using System;

public class WristsArmor : Armor
{
    public WristsArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Wrists as ArmorType, name)
    {
    }

    public WristsArmor() : base()
    {
        //For serializator
    }

    public override void CopyInto(Item recipient)
    {
        WristsArmor wa = recipient as WristsArmor;
        if (wa == null)
        {
            throw new ArgumentException("target is not a WristsArmor");
        }

        base.CopyInto(wa);
    }

    public override Item Clone()
    {
        return Item.DeepCopy<WristsArmor>(this);
    }
}

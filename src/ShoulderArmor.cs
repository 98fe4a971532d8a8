/*
 * Shoulder armor piece whose armor type is Shoulders. When copied, it checks that the recipient is
 * also a ShoulderArmor before Armor copies the shared fields, and its parameterless constructor
 * serves serialization.
 */
using System;

public class ShoulderArmor : Armor
{
    public ShoulderArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Shoulders as ArmorType, name)
    {
    }

    public ShoulderArmor() : base()
    {
        //For serializator
    }

    public override void CopyInto(Item recipient)
    {
        ShoulderArmor so = recipient as ShoulderArmor;
        if (so == null)
        {
            throw new ArgumentException("target is not a ShoulderArmor");
        }

        base.CopyInto(so);
    }

    public override Item Clone()
    {
        return Item.DeepCopy<ShoulderArmor>(this);
    }
}

/*
 * Body-slot armor built with the body armor type; CopyInto accepts only BodyArmor recipients, and
 * Clone keeps copies typed as BodyArmor.
 */
using System;

public class BodyArmor : Armor
{
	public BodyArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.BodyArmor as ArmorType, name) {}

	public BodyArmor()
	{
	}

    public override void CopyInto(Item recipient)
    {
        BodyArmor speedBootsRecipient = recipient as BodyArmor;
        if (speedBootsRecipient == null)
        {
            throw new ArgumentException("target is not a BodyArmor");
        }
        
        base.CopyInto(speedBootsRecipient);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }
}

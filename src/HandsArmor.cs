/*
 * Hands-slot armor built with the hands armor type; CopyInto accepts only HandsArmor recipients
 * and passes field copying on to Armor.
 */
using System;

public class HandsArmor : Armor
{
	public HandsArmor(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Hands as ArmorType, name) {}

	public HandsArmor()
	{
	}

	public override void CopyInto(Item recipient)
	{
		HandsArmor handsArmorRecipient = recipient as HandsArmor;
		if (handsArmorRecipient == null)
		{
			throw new ArgumentException("target is not a HandsArmor");
		}
        
		base.CopyInto(handsArmorRecipient);

	}

	public override Item Clone()
	{
		return DeepCopy(this);
	}
}

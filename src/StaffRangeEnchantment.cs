/// <summary>
/// Passive talent that adds an integer range increase to staves only, gated by AppliesToWeaponType.
/// It reports the same WeaponAffinity type and StaffEnchantment id as StaffDamageEnchantment.
/// </summary>
public class StaffRangeEnchantment : PassiveTalent, IWeaponSpecific, IWeaponRangeModifier
{
	protected int additionalRange;

	public StaffRangeEnchantment(string i18nKey, string iconResource, int talentLvl)
		: base(TalentRepository.TalentId.STAFF_RANGE_ENCHANTMENT, i18nKey, iconResource, talentLvl)
	{
		// Stays 0 until SetRangeEnhancement sets it. For example, 2 makes GetWeaponRangeIncrease
		// return 2.
		additionalRange			= 0;
	}

	public StaffRangeEnchantment SetRangeEnhancement(int additionalRange)
	{
		this.additionalRange	= additionalRange;
		return this;
	}

	#region

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.WeaponAffinity};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.StaffEnchantment;
	}

	#endregion

	public bool AppliesToWeaponType(Weapon weapon)
	{
		return WeaponType.STAFF == weapon.GetWeaponType();
	}

	#region IWeaponRangeModifier

	public int GetWeaponRangeIncrease()
	{
		return additionalRange;
	}
	#endregion
}

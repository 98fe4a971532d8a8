/// <summary>
/// Passive talent that adds a float damage bonus to staves only. AppliesToWeaponType limits it to
/// the STAFF type, and GetWeaponDamageModifier returns the configured bonus. It shares the
/// WeaponAffinity type and the StaffEnchantment id with StaffRangeEnchantment.
/// </summary>
public class StaffDamageEnchantment : PassiveTalent, IWeaponSpecific, IWeaponDamageModifier
{
	protected float additionalDamage;

	public StaffDamageEnchantment(string i18nKey, string iconResource, int talentLvl)
		: base(TalentRepository.TalentId.STAFF_DAMAGE_ENCHANTMENT, i18nKey, iconResource, talentLvl)
	{
		// The bonus stays 0 until SetDamageEnhancement, which returns this for chaining, sets it.
		additionalDamage		= 0;
	}

	public StaffDamageEnchantment SetDamageEnhancement(float additionalDamage)
	{
		this.additionalDamage	= additionalDamage;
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

	#region IWeaponSpecific
	public bool AppliesToWeaponType(Weapon weapon)
	{
		return WeaponType.STAFF == weapon.GetWeaponType();
	}
	#endregion

	#region IWeaponModifier
	public float GetWeaponDamageModifier(Entity owner)
	{
		return additionalDamage;
	}
	#endregion
}

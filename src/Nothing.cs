/*
 * Represents an empty slot as a physical one-handed weapon with template id zero.
 */
using UnityEngine;

public class Nothing : OneHandedWeapon
{

	public static readonly string I18N_KEY = "Item.Nothing";
    public static readonly int ITEM_TEMPLATE_ID = 0;

    public Nothing () : base(ITEM_TEMPLATE_ID, I18N_KEY, ItemType.Nothing, WeaponType.Id.PHYSICAL)
	{
	}

}

/*
 * Defines the one-handed weapon item type and its JSON round trip: GetJson wraps the weapon in
 * JsonOneHandedWeapon, and BuildOriginal constructs a weapon again from that wrapper. CopyInto
 * only checks the recipient type before handing the copy to Weapon.
 */
using UnityEngine;

public class OneHandedWeapon : Weapon
{

    private static readonly string SOUND_FOLDER = "Items/Weapons/Sounds/OneHanded";

    /// <summary>
    /// Shared by every one-handed weapon and loaded from SOUND_FOLDER on the first GetUsageAudios
    /// call.
    /// </summary>
    private static AudioClip[] missSounds;

    public class JsonOneHandedWeapon : Weapon.JsonWeapon{
        public JsonOneHandedWeapon (OneHandedWeapon weapon) : base(weapon)
        {

        }

        public override Item BuildOriginal()
        {
            OneHandedWeapon weapon = new OneHandedWeapon (this);
            return weapon;
        }
    }

    public OneHandedWeapon(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, string resourceName) : base(itemTemplateId, i18nKey, ItemType.OneHandedWeapon, weaponTypeId, resourceName)
    {
        
    }
    /// <summary>
    /// Takes an explicit item type and uses Item.NOTHING_NAME as the resource name, which is how
    /// Nothing builds an empty slot.
    /// </summary>
    public OneHandedWeapon(int itemTemplateId, string i18nKey, ItemType itemType, WeaponType.Id weaponTypeId) : base(itemTemplateId, i18nKey, itemType, weaponTypeId, Item.NOTHING_NAME)
    {

    }

	public OneHandedWeapon(){
		
	}

	protected OneHandedWeapon(JsonOneHandedWeapon weapon) : base(weapon)
	{
		
	}


    public override AudioClip[] GetUsageAudios()
    {
        if(missSounds == null)
        {
            missSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER); 
        }
        return missSounds;
    }

	public override void CopyInto(Item recipient)
	{
		OneHandedWeapon tde = recipient as OneHandedWeapon;
		if (tde == null){
			throw new System.ArgumentException("target is not a OneHandedWeapon");
		}
		base.CopyInto (tde);
	}

	public override Item Clone()
	{
		return Item.DeepCopy<OneHandedWeapon>(this);
	}

	public override ISmartJson<Item> GetJson(){
		JsonOneHandedWeapon jsonAmulet = new JsonOneHandedWeapon (this);
		return jsonAmulet;
	}
}

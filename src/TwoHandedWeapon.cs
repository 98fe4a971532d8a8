/*
 * Defines a two-handed weapon that adds no fields to Weapon: it sets the item type, supplies its
 * own usage sounds, and provides matching copy, clone and JSON save/load paths.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Audio;

public class TwoHandedWeapon : Weapon, IShowsItemDetailedInformation
{
    private static readonly string SOUND_FOLDER = "Items/Weapons/Sounds/TwoHanded";

    /// <summary>
    /// Static cache shared by every TwoHandedWeapon, filled from one folder on the first request.
    /// </summary>
    private static AudioClip[] missSounds;

    public TwoHandedWeapon(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, string resourceName) : base(itemTemplateId, i18nKey, ItemType.TwoHandedWeapon, weaponTypeId, resourceName)
    {
    }

    public TwoHandedWeapon() { }

    protected TwoHandedWeapon(JsonTwoHandedWeapon weapon) : base(weapon)
    {
    }

    public override AudioClip[] GetUsageAudios()
    {
        if (TwoHandedWeapon.missSounds == null)
        {
            TwoHandedWeapon.missSounds = Resources.LoadAll<AudioClip>(TwoHandedWeapon.SOUND_FOLDER);
        }
        return TwoHandedWeapon.missSounds;
    }

    public override void CopyInto(Item recipient)
    {
        // Rejects a recipient of any other type before leaving all copying to Weapon.
        TwoHandedWeapon newOHW = recipient as TwoHandedWeapon;
        if (newOHW == null)
        {
            throw new ArgumentException("target is not a TwoHandedWeapon");
        }
        base.CopyInto(newOHW);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public class JsonTwoHandedWeapon : JsonWeapon
    {

        public JsonTwoHandedWeapon(TwoHandedWeapon weapon) : base(weapon)
        {
        }

        public override Item BuildOriginal()
        {
            TwoHandedWeapon output = new TwoHandedWeapon(this);
            return output;
        }
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonTwoHandedWeapon output = new JsonTwoHandedWeapon(this);
        return output;
    }
}

/*
 * Talent that needs no target and adds a random-sized stack of ammo matching the actor's ranged
 * weapon to its inventory. SetUp must run before use: it registers one ammo template per weapon
 * type, plus the amount range, energy cost and effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateAmmo : ActiveTalent
{
    /// <summary>
    /// Keyed by the weapon type each template serves; Dictionary.Add throws if two templates serve
    /// the same type.
    /// </summary>
    private Dictionary<WeaponType.Id, Ammo> ammoByWeaponType;
    protected BaseSpecialEffect.Id creationSpecialEffect;
    protected int minAmountCreated;
    protected int maxAmountCreated;
    protected int energyUsage;

    /// <summary>
    /// 288 is the starting cooldown, and SetUp overwrites it.
    /// </summary>
    public CreateAmmo(string i18nKey, string iconResource, int lvl) : base(TalentRepository.TalentId.CREATE_AMMO, i18nKey, iconResource, ActionType.TalentAction, lvl, 288)
    {
        this.actionNeedsTarget = false;
        this.NEEDS_RANGED_EQUIPED = true;
    }

    public CreateAmmo SetUp(Ammo[] ammoTemplates, BaseSpecialEffect.Id creationSpecialEffect, int minAmountCreated,
                            int maxAmountCreated, int energyUsage, int cooldown)
    {
        this.creationSpecialEffect = creationSpecialEffect;
        this.cooldown = cooldown;
        this.energyUsage = energyUsage;
        this.minAmountCreated = minAmountCreated;
        this.maxAmountCreated = maxAmountCreated;
        this.ammoByWeaponType = new Dictionary<WeaponType.Id, Ammo>();
        foreach (Ammo ammo in ammoTemplates)
        {
            this.ammoByWeaponType.Add(ammo.GetWeaponTypeItsUsed().id, ammo);   
        }

        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        GameManager.instance.fxManager.CreateFXAndAttach(this.creationSpecialEffect, actor.gameObject);
        RangedWeapon equipedWeapon = actor.currentlyEquiped.GetRangedWeapon();
        // When no ranged weapon is found the usual way, a ranged weapon held in the right-hand
        // offset slot is used instead.
        if (equipedWeapon == null && actor.currentlyEquiped.currentlyEquiped.ContainsKey(BodyPart.RightHandOffSet))
        {
            Item offSetItem = actor.currentlyEquiped.currentlyEquiped[BodyPart.RightHandOffSet];
            if (offSetItem is RangedWeapon)
            {
                equipedWeapon = offSetItem as RangedWeapon;
            }
        }
        if (equipedWeapon == null)
        {
            actor.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_NEED_A_RANGED_WEAPON);
            return new ActionResult(false,-1, this.actionType);
        }
        WeaponType weaponType = equipedWeapon.GetWeaponType();
        // The dictionary indexer throws if SetUp registered no template for this weapon type.
        Ammo ammoToCreate = this.ammoByWeaponType[weaponType.id];
        Ammo createdAmmo = GameManager.instance.ig.CreateNewCopy(ammoToCreate) as Ammo;
        // Random.Range with ints excludes its upper bound, so the +1 makes the maximum reachable:
        // with min 3 and max 5 the result is 3, 4 or 5.
        createdAmmo.SetAmmoAmount(UnityEngine.Random.Range(this.minAmountCreated, this.maxAmountCreated + 1));
        actor.AddItemToEntity(createdAmmo);
        if (actor is Player)
        {
            actor.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_BACKPACK_FEELS_HEAVIER);
        }

        GameManager.instance.fxManager.CreateFXAndAttach(this.creationSpecialEffect, actor.gameObject);

        // Costs the flat energyUsage from SetUp, which attack speed does not change.
        ActionResult ar = new ActionResult(true, this.energyUsage, this.actionType);

        return ar;
    }

   
}

/*
 * Extends the area-damage tick by hitting a random subset of the enemies in range, one after
 * another, each with a projectile FX followed by rolled damage. DoDamage shuffles the target list
 * and starts a coroutine on the GameManager. The coroutine locks the owner's scheduling until all
 * hits finish. Damage settings are set through WithSpecifics and round-trip through the nested
 * json class, which keeps the damage type as its id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoAOEDamageOnTickWithProjectilesEffect : DoAOEDamageOnTickEffectBase
{
    protected int maxNumTargets;
    protected int baseDamage;
    protected Dice[] diceDamage;
    protected DamageType damageType;
    protected BaseSpecialEffect.Id beamFX;
    protected float beamFXDuration;

    public DoAOEDamageOnTickWithProjectilesEffect(ModifierId modifierId, StatusEffect.Id statusEffect, Entity targetEntity, BaseSpecialEffect.Id continualFX, bool notFromSpell, int ttl, int radius)
        : base(modifierId, statusEffect, targetEntity, continualFX, notFromSpell, ttl, radius)
    {
        // Defaults: one target, base damage 1, a d2 roll and no beam FX; WithSpecifics replaces
        // all of them.
        maxNumTargets = 1;
        baseDamage = 1;
        diceDamage = Dice.d2.X();
        beamFX = BaseSpecialEffect.Id.NONE;
        beamFXDuration = 0f;
    }

    protected DoAOEDamageOnTickWithProjectilesEffect(JsonDoAOEDamageOnTickWithBeamsEffect json)
        : base(json)
    {
        maxNumTargets = json.maxNumTargets;
        baseDamage = json.baseDamage;
        diceDamage = json.diceDamage;
        beamFX = json.beamFX;
        beamFXDuration = json.beamFXDuration;
        damageType = DamageType.GetById(json.damageType);
    }

    public DoAOEDamageOnTickWithProjectilesEffect WithSpecifics(int maxNumTargets, int baseDamage, Dice[] diceDamage, DamageType damageType, BaseSpecialEffect.Id beamFX, float beamFXDuration)
    {
        this.maxNumTargets = maxNumTargets;
        this.baseDamage = baseDamage;
        this.diceDamage = diceDamage;
        this.beamFX = beamFX;
        this.beamFXDuration = beamFXDuration;
        this.damageType = damageType;
        return this;
    }

    protected override void DoDamage(Entity effectOwner, List<Entity> posibleTargets)
    {
        // Shuffling first makes the first numTargets entries a random pick when there are more
        // enemies than maxNumTargets.
        CollectionUtils.Shuffle(posibleTargets);
        GameManager.instance.StartCoroutine(DoDamageCoroutine(effectOwner, posibleTargets));
    }

    private IEnumerator DoDamageCoroutine(Entity effectOwner, List<Entity> posibleTargets)
    {
        // Scheduling for the owner stays locked across the waits below and is unlocked only after
        // the last hit.
        GameManager.instance.entityScheduler.LockShedulling(effectOwner.GetUniqueId());
        // Example: 5 enemies in range with maxNumTargets 2 hits 2; an empty list hits none and
        // unlocks at once.
        int numTargets = Mathf.Min(posibleTargets.Count, maxNumTargets);
        for (int i = 0; i < numTargets; i++)
        {
            GameObject beamFX = GameManager.instance.fxManager.CreateProjectilFXAt(this.beamFX, effectOwner.tile, posibleTargets[i].gameObject);

            // Damage lands only after the projectile FX has played for beamFXDuration seconds.
            yield return new WaitForSeconds(beamFXDuration);

            Object.Destroy(beamFX);
            // Example: baseDamage 1 plus the sum rolled from diceDamage; a roll of 2 gives 3.
            int damage = baseDamage + Dice.RollSeveral(diceDamage);
            posibleTargets[i].ReduceHitPoints(effectOwner, damageType, damage, 0, false, true, true, WeaponType.DamageType.NOT_PHYSICAL);
        }
        GameManager.instance.entityScheduler.UnlockShedulling(effectOwner.GetUniqueId());
    }

    /// <summary>
    /// Passes a null entity, so the base constructor attaches no FX for the copy.
    /// </summary>
    public override ITemporalModifier Instantiate()
    {
        return new DoAOEDamageOnTickWithProjectilesEffect(modifierId, statusEffect, null, continualFX, notFromSpell, timeToLive, radius)
            .WithSpecifics(maxNumTargets, baseDamage, diceDamage, damageType, beamFX, beamFXDuration);
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonDoAOEDamageOnTickWithBeamsEffect(this);
    }

    public class JsonDoAOEDamageOnTickWithBeamsEffect : JsonDoAOEDamageOnTickEffectBase
    {
        public int maxNumTargets;
        public int baseDamage;
        public Dice[] diceDamage;
        public BaseSpecialEffect.Id beamFX;
        public DamageType.Id damageType;
        public float beamFXDuration;

        public JsonDoAOEDamageOnTickWithBeamsEffect()
        { }

        public JsonDoAOEDamageOnTickWithBeamsEffect(DoAOEDamageOnTickWithProjectilesEffect modifier)
            :base(modifier)
        {
            maxNumTargets = modifier.maxNumTargets;
            baseDamage = modifier.baseDamage;
            diceDamage = modifier.diceDamage;
            beamFX = modifier.beamFX;
            beamFXDuration = modifier.beamFXDuration;
            // The damage type is saved as its id and looked up again with GetById when loading.
            damageType = modifier.damageType.GetId();
        }

        public override BaseModifier BuildOriginal()
        {
            return new DoAOEDamageOnTickWithProjectilesEffect(this);
        }
    }
}

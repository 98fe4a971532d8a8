/*
 * A passive talent that, on a weapon hit, puts a stacking poison effect on the target that deals a
 * share of the actor's average weapon damage over time. Hits from magic-damage weapons, the
 * PHYSICAL weapon type, or on Object-tier targets add nothing. The damage share, duration and
 * stack limit come from WithSpecifics.
 */
using UnityEngine;

public class PoisonWeapon : PassiveTalent, IPutEffectOnTargetModifier
{

    private static readonly ModifierType[] modTypes = new ModifierType[1] { FixedModifierType.PutTemporalEffectOnTargetModifier };
    protected float poinsonDamagePercentage;
    protected int ttl, maxStacks;

    public PoisonWeapon(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.POISON_WEAPON, i18nKey, iconResource, talentLvl)
    {
        poinsonDamagePercentage = 0f;
        // ttl starts at 1 so the per-tick division in PutEffect has a non-zero divisor before
        // WithSpecifics is called.
        ttl = 1;
        maxStacks = 0;
    }


    public PoisonWeapon WithSpecifics(float poinsonDamagePercentage, int ttl, int maxStacks){
        this.poinsonDamagePercentage = poinsonDamagePercentage;
        this.ttl = ttl;
        this.maxStacks = maxStacks;
        return this;
    }

    public void PutEffect(Entity actor, Entity target, float effectStrenght, WeaponType weaponType, bool wasCrit)
    {
        if( weaponType.DoesDamageType(WeaponType.DamageType.MAGIC) || weaponType == WeaponType.PHYSICAL 
            || target.entityTier.id == EntityTier.Id.Object ) return;
        
        //I should calculate the average damage. Max damage + min damage/2
        float averageDmg = 0;
        // Ranged weapons use the ranged average damage and all others use the melee average.
        if(weaponType.DoesDamageType(WeaponType.DamageType.RANGED))
            averageDmg = Formulas.GetCurrentRangedAverageDamge(actor);
        else
            averageDmg = Formulas.GetCurrentMeleeAverageDamge(actor);

        // The total poison is average damage times the percentage, spread evenly over ttl ticks
        // and negated because it lowers health. For example, average 20, percentage 0.5 and ttl 5
        // give -2 per tick.
        float poisonEffect = averageDmg*poinsonDamagePercentage/ttl;
        ChangeHealthOverTimeEffect poisonEffectTemporal = (ChangeHealthOverTimeEffect) new ChangeHealthOverTimeEffect(StatusEffect.Id.Poisoned, DamageType.Poison, -poisonEffect, ttl, maxStacks, ModifierId.PoisonWeapon, actor.GetUniqueId())
                                                .WithSpecialEffectOnTick(BaseSpecialEffect.Id.POISON_FX);

        bool campaingain = target.AddTemporalModifier(poisonEffectTemporal);

        // The flash and tick FX play whether or not the modifier was accepted.
        DoAfflictedEffect(target);

        // Only when the add reports success is the target's current stack count shown. It shows 0
        // if no PoisonWeapon modifier is found.
        if(campaingain) {
            ITemporalModifier modifier = target.GetTemporalModifier(ModifierId.PoisonWeapon);
            int appliedAmount = 0;
            if(modifier != null) appliedAmount = modifier.GetAmountOfStacks() ;
            target.uiDynamicWorldTextGroup.InformPoisoned(actor, appliedAmount);
        }
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.PoisonWeapon;
    }

    private void DoAfflictedEffect(Entity entity){
        // Makes its own Object-tier check rather than relying on the caller.
        if(entity.entityTier.id == EntityTier.Id.Object) return;
        GameManager.instance.fxManager.FlashEntity(entity,  0.12f, ColorUtils.PoisonBrown);
        entity.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
    }
}

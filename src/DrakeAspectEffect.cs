/*
 * Puts an entity into drake aspect: physical damage it deals is scaled up, and it gets a max HP
 * multiplier, a food consumption multiplier, a new body sprite and new hit sounds. Values come
 * from SetSpecifics after the public constructor, or from the nested json class on load. Balance
 * shift and damage types are read each time from the drake talent in TalentRepository rather than
 * stored.
 */
using UnityEngine;

public class DrakeAspectEffect : BaseTemporalModifier, IEffectHasLoadSetup, IChangeDamageDealtEffect, IChangeMaxHpMultiplicative, IChangeFoodConsumption,
                                 IShiftsBalance, IChangesDamageType
{
    private float hpModifier;
    /// <summary>
    /// Fraction added to physical damage; 0.25 means 25% more.
    /// </summary>
    private float physicalDamageModifier;
    /// <summary>
    /// Returned as-is to the food consumption logic.
    /// </summary>
    private float foodConsumptionChangeMultiplicative;
    private string aspectResourceLocation;

    private static readonly new ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeMaxHPMultiplicative, TemporalModifierType.ChangeDamageDealt, TemporalModifierType.ChangeFoodConsumption, 
                                                                        TemporalModifierType.DrakeAspect, TemporalModifierType.InAspect, TemporalModifierType.ChangesDamageType};

    /// <summary>
    /// Aspect values stay at zero and null until SetSpecifics runs.
    /// </summary>
    public DrakeAspectEffect(StatusEffect.Id statusEffect, ModifierId modifierUniqueId)
        : base(statusEffect, 1, 1, modifierUniqueId)
    {

    }

    protected DrakeAspectEffect(DrakeAspectEffectJson json) : base(json)
    {
        this.hpModifier = json.hpModifier;
        this.physicalDamageModifier = json.physicalDamageModifier;
        this.aspectResourceLocation = json.aspectResourceLocation;
        foodConsumptionChangeMultiplicative = json.foodConsumptionChangeMultiplicative;
    }

    public DrakeAspectEffect SetSpecifics(float hpModifier, float physicalDamageModifier, float foodConsumptionChangeMultiplicative, string aspectResourceLocation)
    {
        this.hpModifier = hpModifier;
        this.physicalDamageModifier = physicalDamageModifier;
        this.foodConsumptionChangeMultiplicative = foodConsumptionChangeMultiplicative;
        this.aspectResourceLocation = aspectResourceLocation;
        return this;
    }

    public float GetFoodConsumptionMultiplicativeModifier()
    {
        return foodConsumptionChangeMultiplicative;
    }

    public float GetHPModifier()
    {
        return hpModifier;
    }

    public float ChangeDamageDealt(Entity damageReciever, Entity perpetrator, float damage, DamageType damageType, out bool ignoreMessasge)
    {
        ignoreMessasge = false;
        // Only physical damage is changed; every other type passes through unchanged.
        if (damageType == DamageType.Physical)
        {
            // Example: 10 physical damage with modifier 0.25 becomes 12.5.
            return damage * (1 + physicalDamageModifier);
        }
        return damage;
    }

    /// <summary>
    /// Uses the same formula as ChangeDamageDealt so average-damage estimates match real hits.
    /// </summary>
    public float ChangeAvgDamageDealt(Entity perpetrator, float avgDamageVal, DamageType damageType)
    {
        if (damageType == DamageType.Physical)
        {
            return avgDamageVal * (1 + physicalDamageModifier);
        }
        return avgDamageVal;
    }

    /// <summary>
    /// Only a Player gets the sprite swap; any entity gets the new hit sounds.
    /// </summary>
    public void SetUp(Entity e)
    {
        if (e is Player)
        {
            (e.bodyHandler as PlayerBodyRenderer).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.DRAKE_ASPECT, true);
        }
        e.SetWasHitSounds(GetAspectHitClips());

    }

    protected Sprite GetAspectSprite()
    {
        return Resources.Load<Sprite>(aspectResourceLocation + "/AspectBodySprite");
    }

    protected AudioClip[] GetAspectHitClips()
    {
        return Resources.LoadAll<AudioClip>(aspectResourceLocation + "/WasHit");
    }

    /// <summary>
    /// Overrides without calling base, so no base per-tick behaviour runs.
    /// </summary>
    public override void TickStacks(Entity entity)
    {
        //Continue on with effects
    }
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    /// <summary>
    /// Copies through the public constructor and SetSpecifics.
    /// </summary>
    public override ITemporalModifier Instantiate()
    {
        return new DrakeAspectEffect(this.statusEffect, this.modifierId).SetSpecifics(this.hpModifier, this.physicalDamageModifier,
                                                                                      this.foodConsumptionChangeMultiplicative, this.aspectResourceLocation);
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new DrakeAspectEffectJson(this);
    }

    public float GetAspectBalanceChange()
    {
        // The cast uses as, so this depends on the repository entry being a DrakeAspect.
        return (TalentRepository.DrakeAspect as DrakeAspect).GetAspectBalanceChange();
    }

    public WeaponType.DamageType GetNewDamageType()
    {
        return (TalentRepository.DrakeAspect as DrakeAspect).GetNewDamageType();
    }

    public System.Collections.Generic.HashSet<WeaponType.DamageType> GetDamageTypes()
    {
        return (TalentRepository.DrakeAspect as DrakeAspect).GetDamageTypes();
    }

    public class DrakeAspectEffectJson : JsonBaseTemporalModifier
    {
        public float hpModifier;
        public float physicalDamageModifier;
        public float foodConsumptionChangeMultiplicative;
        public string aspectResourceLocation;

        public DrakeAspectEffectJson()
        { }

        public DrakeAspectEffectJson(DrakeAspectEffect modifier)
            : base(modifier)
        {
            this.hpModifier = modifier.hpModifier;
            this.physicalDamageModifier = modifier.physicalDamageModifier;
            this.aspectResourceLocation = modifier.aspectResourceLocation;
            this.foodConsumptionChangeMultiplicative = modifier.foodConsumptionChangeMultiplicative;
        }

        public override BaseModifier BuildOriginal()
        {
            return new DrakeAspectEffect(this);
        }
    }
}

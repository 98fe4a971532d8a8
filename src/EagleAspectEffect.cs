/*
 * Puts an entity into eagle aspect: a speed multiplier, a flat bonus to dodge chance, a new body
 * sprite and new hit sounds. Values come from SetSpecifics after the public constructor, or from
 * the nested json class on load. Balance shift and damage types are read each time from the eagle
 * talent in TalentRepository.
 */
using UnityEngine;

public class EagleAspectEffect : BaseTemporalModifier, IEffectHasLoadSetup, IChangeEntitySpeed, IChangeFlatDodgeChance, 
                                IShiftsBalance, IChangesDamageType
{
    /// <summary>
    /// Fraction added to speed; GetSpeedMultiplicativeChange turns it into a factor.
    /// </summary>
    private float speedModifier;
    /// <summary>
    /// Added straight to dodge chance, not multiplied.
    /// </summary>
    private float dodgeChanceIncrease;
    private string aspectResourceLocation;

    private static readonly new ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeGlobalSpeed, TemporalModifierType.ChangeFlatDodgeChance, 
                                                                        TemporalModifierType.EagleAspect, TemporalModifierType.InAspect, TemporalModifierType.ChangesDamageType };

    /// <summary>
    /// Aspect values stay at zero and null until SetSpecifics runs.
    /// </summary>
    public EagleAspectEffect(StatusEffect.Id statusEffect, ModifierId modifierUniqueId)
        : base(statusEffect, 1, 1, modifierUniqueId)
    {

    }

    protected EagleAspectEffect(EagleAspectEffectJson json) : base(json)
    {
        this.speedModifier = json.speedModifier;
        // The dodge bonus is read from the json field named physicalDamageModifier.
        this.dodgeChanceIncrease = json.physicalDamageModifier;
        this.aspectResourceLocation = json.aspectResourceLocation;
    }

    public EagleAspectEffect SetSpecifics(float speedModifier, float dodgeChanceIncrease, string aspectResourceLocation)
    {
        this.speedModifier = speedModifier;
        this.dodgeChanceIncrease = dodgeChanceIncrease;
        this.aspectResourceLocation = aspectResourceLocation;
        return this;
    }

    public float GetSpeedMultiplicativeChange(Entity e)
    {
        // Example: 0.2 gives a factor of 1.2; 0 leaves speed unchanged. The entity argument is not
        // used.
        return 1 + speedModifier;
    }

    public float GetFlatDodgeChanceChange(Entity e)
    {
        return dodgeChanceIncrease;
    }

    /// <summary>
    /// Only a Player gets the sprite swap; any entity gets the new hit sounds.
    /// </summary>
    public void SetUp(Entity e)
    {
        if (e is Player)
        {
            (e.bodyHandler as PlayerBodyRenderer).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.EAGLE_ASPECT, true);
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
    /// Always false for this aspect.
    /// </summary>
    public bool IgnoredAllDamage(Entity entity)
    {
        return false;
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
        return new EagleAspectEffect(this.statusEffect, this.modifierId).SetSpecifics(this.speedModifier, this.dodgeChanceIncrease,
                                                                                      this.aspectResourceLocation);
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new EagleAspectEffectJson(this);
    }

    public float GetAspectBalanceChange()
    {
        // The cast uses as, so this depends on the repository entry being an EagleAspect.
        return (TalentRepository.EagleAspect as EagleAspect).GetAspectBalanceChange();
    }

    public WeaponType.DamageType GetNewDamageType()
    {
        return (TalentRepository.EagleAspect as EagleAspect).GetNewDamageType();
    }

    public System.Collections.Generic.HashSet<WeaponType.DamageType> GetDamageTypes()
    {
        return (TalentRepository.EagleAspect as EagleAspect).GetDamageTypes();
    }

    public class EagleAspectEffectJson : JsonBaseTemporalModifier
    {
        public float speedModifier;
        public float physicalDamageModifier;
        public string aspectResourceLocation;

        public EagleAspectEffectJson()
        { }

        public EagleAspectEffectJson(EagleAspectEffect modifier)
            : base(modifier)
        {
            this.speedModifier = modifier.speedModifier;
            // The dodge bonus is written to the json field named physicalDamageModifier, matching
            // the loading constructor.
            this.physicalDamageModifier = modifier.dodgeChanceIncrease;
            this.aspectResourceLocation = modifier.aspectResourceLocation;
        }

        public override BaseModifier BuildOriginal()
        {
            return new EagleAspectEffect(this);
        }
    }
}

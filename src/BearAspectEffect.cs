/*
 * Gives an entity in bear aspect flat damage reduction that grows with its level, plus a max HP
 * multiplier, a new body sprite and new hit sounds. Its numbers come from SetSpecifics after the
 * public constructor, or from the nested json class when loading. Instantiate rebuilds a copy the
 * same way. Balance shift and damage types are not stored here; they are read each time from the
 * bear talent in TalentRepository.
 */
using UnityEngine;

public class BearAspectEffect : BaseTemporalModifier, IChangeMaxHpMultiplicative, IChangeDamageRecievedEffect, IEffectHasLoadSetup,
                                          IShiftsBalance, IChangesDamageType
{
    /// <summary>
    /// Multiplier returned as-is through GetHPModifier; the caller decides how it scales max HP.
    /// </summary>
    private float hpModifier;
    /// <summary>
    /// Extra damage shrugged for each full step of levelsToShruggedIncrease levels, on top of a
    /// base of 1.
    /// </summary>
    private int damageShruggedPerLevel;
    private int levelsToShruggedIncrease;
    /// <summary>
    /// Resources folder prefix; the sprite and hit clips are loaded from sub-paths of it.
    /// </summary>
    private string aspectResourceLocation;

    /// <summary>
    /// Declared with new so each aspect class keeps its own static list; these tags let the
    /// modifier system find this effect under every role it plays.
    /// </summary>
    private static readonly new ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeDamageRecieved, TemporalModifierType.ChangeMaxHPMultiplicative, 
                                                                        TemporalModifierType.BearAspect, TemporalModifierType.InAspect, TemporalModifierType.ChangesDamageType };

    /// <summary>
    /// Leaves the aspect values at their defaults (zero and null), so SetSpecifics is expected to
    /// follow before use.
    /// </summary>
    public BearAspectEffect(StatusEffect.Id statusEffect, ModifierId modifierUniqueId)
        : base(statusEffect, 1, 1, modifierUniqueId)
    {

    }

    protected BearAspectEffect(BearAspectEffectJson json) : base(json)
    {
        this.hpModifier = json.hpModifier;
        // The json field damgeShrugged holds the per-level value, not a total.
        this.damageShruggedPerLevel = json.damgeShrugged;
        this.levelsToShruggedIncrease = json.levelsToShruggedIncrease;
        this.aspectResourceLocation = json.aspectResourceLocation;
    }

    public BearAspectEffect SetSpecifics(float hpModifier, int damageShruggedPerLevel, int levelsToShruggedIncrease, string aspectResourceLocation)
    {
        this.hpModifier = hpModifier;
        this.damageShruggedPerLevel = damageShruggedPerLevel;
        this.levelsToShruggedIncrease = levelsToShruggedIncrease;
        this.aspectResourceLocation = aspectResourceLocation;
        return this;
    }

    public float GetHPModifier()
    {
        return hpModifier;
    }

    /// <summary>
    /// Only a Player gets its body sprite switched, through its PlayerBodyRenderer; any entity gets
    /// the aspect hit sounds.
    /// </summary>
    public void SetUp(Entity e)
    {
        if (e is Player)
        {
            (e.bodyHandler as PlayerBodyRenderer).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.BEAR_ASPECT, true);
        }
        e.SetWasHitSounds(GetAspectHitClips());

    }

    protected Sprite GetAspectSprite()
    {
        return Resources.Load<Sprite>(aspectResourceLocation + "/AspectBodySprite");
    }

    /// <summary>
    /// LoadAll returns every AudioClip under the WasHit folder.
    /// </summary>
    protected AudioClip[] GetAspectHitClips()
    {
        return Resources.LoadAll<AudioClip>(aspectResourceLocation + "/WasHit");
    }


    public float ChangeDamageRecieved(Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessasge)
    {
        ignoreMessasge = false;
        // Example: per level 2, step 3, level 7 gives 7/3f = 2.33, truncated to 2, so 1 + 2*2 = 5
        // shrugged; below the first step only 1 is shrugged. A step of 0 makes the division
        // infinite, so it must be positive.
        int damageShrugged = 1 + damageShruggedPerLevel * (int)(entity.level / (float)levelsToShruggedIncrease); //Damage shrugged increases every "levelsToShruggedIncrease" levels
        // Example: 8 damage minus 5 leaves 3; 4 damage would give -1 and is clamped to 0.
        return Mathf.Max(0, damage - damageShrugged); //If damage reaches negative numbers, due to some syngergy activate, set it to 0
    }

    public bool IgnoredAllDamage(Entity entity)
    {
        return false;
    }

    /// <summary>
    /// Overrides without calling base, so the base per-tick behaviour never runs for this effect.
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
    /// Copies through the public constructor and SetSpecifics rather than the json path.
    /// </summary>
    public override ITemporalModifier Instantiate()
    {
        return new BearAspectEffect(this.statusEffect, this.modifierId).SetSpecifics(this.hpModifier, this.damageShruggedPerLevel,
                                                                                     this.levelsToShruggedIncrease, this.aspectResourceLocation);
    }
    public float GetAspectBalanceChange()
    {
        // The cast uses as, so this depends on the repository entry being a BearAspect.
        return (TalentRepository.BearAspect as BearAspect).GetAspectBalanceChange();
    }

    public WeaponType.DamageType GetNewDamageType()
    {
        return (TalentRepository.BearAspect as BearAspect).GetNewDamageType();
    }

    public System.Collections.Generic.HashSet<WeaponType.DamageType> GetDamageTypes()
    {
        return (TalentRepository.BearAspect as BearAspect).GetDamageTypes();
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new BearAspectEffectJson(this);
    }

    public class BearAspectEffectJson : JsonBaseTemporalModifier
    {
        public float hpModifier;
        public int damgeShrugged;
        public int levelsToShruggedIncrease;
        public string aspectResourceLocation;

        public BearAspectEffectJson()
        { }

        public BearAspectEffectJson(BearAspectEffect modifier)
            : base(modifier)
        {
            this.hpModifier = modifier.hpModifier;
            this.damgeShrugged = modifier.damageShruggedPerLevel;
            this.levelsToShruggedIncrease = modifier.levelsToShruggedIncrease;
            this.aspectResourceLocation = modifier.aspectResourceLocation;
        }

        public override BaseModifier BuildOriginal()
        {
            return new BearAspectEffect(this);
        }
    }
}

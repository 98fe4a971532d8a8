/*
 * Puts an entity into scorpion aspect, where its hits may poison the target. PutEffect rolls
 * against a poison chance and, on success, adds a poison-over-time effect to the target. Its
 * per-tick damage comes from the attacker's best average melee or ranged damage spread over the
 * poison duration. It also flashes the target and updates its floating text with the stack count.
 * An EvolvedToxicGlands fixed modifier on the attacker overrides the chance and total damage.
 * Sprite and hit-sound setup, json round-tripping and talent lookups follow the other aspect
 * effects.
 */
using UnityEngine;

public class ScorpionAspectEffect : BaseTemporalModifier, IEffectHasLoadSetup, IPutEffectOnTargetModifier,
                                    IShiftsBalance, IChangesDamageType
{
    private float poisonChance;
    /// <summary>
    /// Total poison damage as a multiple of the attacker's best average damage, spread across
    /// poisonTTL ticks.
    /// </summary>
    private float totalPoisonDmg;
    private int poisonTTL;
    private string aspectResourceLocation;

    private static readonly new ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ScorpionAspect, TemporalModifierType.PutTemporalEffectOnTargetModifier, TemporalModifierType.InAspect, TemporalModifierType.ChangesDamageType };

    /// <summary>
    /// Aspect values stay at zero and null until SetSpecifics runs.
    /// </summary>
    public ScorpionAspectEffect(StatusEffect.Id statusEffect, ModifierId modifierUniqueId)
        : base(statusEffect, 1, 1, modifierUniqueId)
    {

    }

    protected ScorpionAspectEffect(ScorpionAspectEffectJson json) : base(json)
    {
        this.poisonChance = json.poisonChance;
        this.totalPoisonDmg = json.totalPoisonDmg;
        this.aspectResourceLocation = json.aspectResourceLocation;
        this.poisonTTL = json.poisonTTL;
    }

    public ScorpionAspectEffect SetSpecifics(float poisonChance, float totalPoisonDmg, int poisonTTL, string aspectResourceLocation)
    {
        this.poisonChance = poisonChance;
        this.totalPoisonDmg = totalPoisonDmg;
        this.poisonTTL = poisonTTL;
        this.aspectResourceLocation = aspectResourceLocation;
        return this;
    }

    public void PutEffect(Entity actor, Entity targetEntity, float effectModifier, WeaponType weaponType, bool wasCrit)
    {
        // Dead targets and Object-tier entities are never poisoned.
        if (targetEntity.IsDead() || targetEntity.entityTier.id == EntityTier.Id.Object)
        {
            return;
        }


        if (actor.HasFixedModifiers(FixedModifierType.EvolvedToxicGlands))
        {
            var modifiers = actor.GetFixedModifiers(FixedModifierType.EvolvedToxicGlands);
            // Each EvolvedToxicGlands modifier overwrites this effect's stored chance and total
            // damage, so the last one wins, and the new values stay in the fields and in saved
            // json.
            foreach(EvolvedToxicGlands m in modifiers)
            {
                poisonChance = m.newChanceToPoison;
                totalPoisonDmg = m.newTotalPoisonDamage;
            }
            if (modifiers.Count > 1)
            {
                Debug.LogError("THe amount of modifiers should be 1");
            }
        }


        // Random.value lies in 0 to 1, so poisonChance works as a probability; 0 never poisons.
        if (Random.value < poisonChance)
        {
            // Takes the higher of the attacker's melee and ranged averages, so the poison follows
            // its stronger attack.
            float maxAvgDamage = Mathf.Max(Formulas.GetCurrentMeleeAverageDamge(actor), Formulas.GetCurrentRangedAverageDamge(actor));
            // Example: best average 12, totalPoisonDmg 0.5 and poisonTTL 4 give 12*0.5/4 = 1.5 per
            // tick; a poisonTTL of 0 would divide by zero.
            float dmgPerTick = (maxAvgDamage * totalPoisonDmg) / poisonTTL;

            // The per-tick value is negated because the effect changes health, and a negative
            // change is damage; the attacker's id goes with it.
            var poisonEffect = new ChangeHealthOverTimeEffect(StatusEffect.Id.Poisoned, DamageType.Poison, -dmgPerTick,
            poisonTTL, 1, ModifierId.ScorpionAspectPoison, actor.GetUniqueId())
            .WithSpecialEffectOnTick(BaseSpecialEffect.Id.POISON_FX) as ChangeHealthOverTimeEffect;

            bool wasAddedOrStackedSuccsesfully = targetEntity.AddTemporalModifier(poisonEffect);

            // The flash and tick FX play whenever the roll succeeds, even if adding the effect
            // failed.
            DoAfflictedEffect(targetEntity);
            if (wasAddedOrStackedSuccsesfully)
            {
                // Looks the poison up by its fixed id to read the stack count after adding or
                // stacking; 0 is shown if it is not found.
                ITemporalModifier mod = targetEntity.GetTemporalModifier(ModifierId.ScorpionAspectPoison);
                int numStacksOfEffect = 0;
                if (mod != null)
                {
                    numStacksOfEffect = mod.GetAmountOfStacks();
                }
                targetEntity.uiDynamicWorldTextGroup.InformPoisoned(actor, numStacksOfEffect);
            }

        }
    }

    private void DoAfflictedEffect(Entity entity)
    {
        // Flashes the entity poison brown for 0.1 seconds.
        GameManager.instance.fxManager.FlashEntity(entity, 0.1f, ColorUtils.PoisonBrown);
        entity.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
    }

    /// <summary>
    /// Only a Player gets the sprite swap; any entity gets the new hit sounds.
    /// </summary>
    public void SetUp(Entity e)
    {
        if (e is Player)
        {
            (e.bodyHandler as PlayerBodyRenderer).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.SCORPION_ASPECT, true);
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

    public override ITemporalModifier Instantiate()
    {
        return new ScorpionAspectEffect(this.statusEffect, this.modifierId).SetSpecifics(this.poisonChance, this.totalPoisonDmg,
                                                                                         this.poisonTTL, this.aspectResourceLocation);
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new ScorpionAspectEffectJson(this);
    }

    public float GetAspectBalanceChange()
    {
        // The cast uses as, so this depends on the repository entry being a ScorpionAspect.
        return (TalentRepository.ScorpionAspect as ScorpionAspect).GetAspectBalanceChange();
    }

    public WeaponType.DamageType GetNewDamageType()
    {
        return (TalentRepository.ScorpionAspect as ScorpionAspect).GetNewDamageType();
    }

    public System.Collections.Generic.HashSet<WeaponType.DamageType> GetDamageTypes()
    {
        return (TalentRepository.ScorpionAspect as ScorpionAspect).GetDamageTypes();
    }

    public class ScorpionAspectEffectJson : JsonBaseTemporalModifier
    {
        public float poisonChance;
        public float totalPoisonDmg;
        public string aspectResourceLocation;
        public int poisonTTL;

        public ScorpionAspectEffectJson()
        { }
   
        public ScorpionAspectEffectJson(ScorpionAspectEffect modifier)
            : base(modifier)
        {
            this.poisonChance = modifier.poisonChance;
            this.totalPoisonDmg = modifier.totalPoisonDmg;
            this.aspectResourceLocation = modifier.aspectResourceLocation;
            this.poisonTTL = modifier.poisonTTL;

        }

        public override BaseModifier BuildOriginal()
        {
            return new ScorpionAspectEffect(this);
        }
    }
}

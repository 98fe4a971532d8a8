/*
 * Passive talents that plug into the modifier system. Each reports one fixed modifier type through
 * a static array and a modifier id, and implements one interface hook that callers use to read a
 * value or run an effect. Most classes only hand back a constant. The others act when a hit lands,
 * when damage is taken, when a tile is checked for proximity, or when the owner dies. Settings
 * come from constructors, often chained to default the icon to null and the level to 1, and some
 * classes offer a fluent WithSpecifics, WithCrit or WithAudios call that overrides defaults. Each
 * modifier-type array is shared by every instance of its class, so callers must not modify it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concepts that for rogues, can be shared.
/// This is something you should get when equipping a weapon
/// and so things you don't "learn",
/// Can add things to the proper modifier type if you change weapon
/// while you are doing the effect! (Make sure to play with snap sight)
/// </summary>
public class AbstractDoDamageAsWeapon : PassiveTalent, IPutEffectOnTargetModifier
{
    Weapon weaponDoingDamage;

    /// <summary>
    /// These default to a 0 chance and a x1 multiplier. Random.value never falls below 0, so
    /// without WithCrit no hit is critical.
    /// </summary>
    protected float critChance;
    protected float critModifier;

    protected AbstractDoDamageAsWeapon(int talentLvl, string i18nKey, Weapon weaponDoingDamage) :
        base(TalentRepository.TalentId.DO_DAMAGE_AS_WEAPON, i18nKey, null, talentLvl)
    {
        this.weaponDoingDamage = weaponDoingDamage;
        this.critChance = 0;
        this.critModifier = 1f;
    }

    public AbstractDoDamageAsWeapon WithCrit(float critChance, float critModifier)
    {
        this.critChance = critChance;
        this.critModifier = critModifier;
        return this;
    }

    //Make sure to play around with dodging attacks!
    //and increase crit for sneaky attacks!
    public void PutEffect(Entity from, Entity target, float effectModifier, WeaponType weaponType, bool hitWasCrit)
    {
        // Damage and its damage type both come from this weapon, called with null arguments. The
        // crit roll happens here from critChance, independent of hitWasCrit. With weapon damage
        // 10, critModifier 2 and effectModifier 0.5, a crit deals round(20 × 0.5) = 10 and a
        // normal hit deals 5.
        float finalDamage = weaponDoingDamage.DoDamage(null, null);
        bool isCrit = UnityEngine.Random.value < critChance;
        if (isCrit)
        {
            finalDamage *= critModifier;
        }
        target.ReduceHitPoints(null, DamageType.Physical, Mathf.RoundToInt(finalDamage * effectModifier), 0, isCrit, weaponDoingDamage.GetWeaponType().GetMainDamageType());
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.Trap };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.DoDamageAsWeapon;
    }
}

/// <summary>
/// Concepts that for rogues, can be shared.
/// This is something you should get when equipping a weapon
/// and so things you don't "learn",
/// Can add things to the proper modifier type if you change weapon
/// while you are doing the effect! (Make sure to play with snap sight)
/// </summary>
public abstract class AbstractPoisonusAttack : PassiveTalent, IPutEffectOnTargetModifier
{
    /// <summary>
    /// Subclasses must fill in these tuning values; the constructor leaves them at 0, and a
    /// POISON_CHANCE of 0 never poisons.
    /// </summary>
    protected int HEALTH_CHANGE;
    protected int MAX_NUM_STACKS;
    protected float POISON_CHANCE;
    protected int MIN_TIME_TO_LIVE;
    protected int MAX_TIME_TO_LIVE;

    protected ModifierId modifierId;

    protected AbstractPoisonusAttack(ModifierId modifierId, TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : 
        base(talentId, i18nKey, iconResource, talentLvl)
    {
        this.modifierId=modifierId;

        // Every construction registers DoAfflictedEffect under this modifierId, so the flash and
        // notice used on application are also tied to that id's after-tick hook.
        ModifierUniqueIds.AddAfterTickFXbyId(modifierId, DoAfflictedEffect);

    }
    //Make sure to play around with dodging attacks!
    //and increase crit for sneaky attacks!
    public void PutEffect(Entity from, Entity targetEntity, float effectModifier, WeaponType weaponType, bool wasCrit)
    {
        // A missing attacker is recorded as Entity.NO_ENTITY_ID, so the effect can still be built.
        int originUniqueId = from == null ? Entity.NO_ENTITY_ID : from.GetUniqueId();
        // Object-tier entities are never poisoned. Duration is drawn inclusively, so
        // MIN_TIME_TO_LIVE 3 and MAX_TIME_TO_LIVE 5 give 3, 4 or 5. The effect is scaled by
        // effectModifier.
        if (Random.value < POISON_CHANCE && targetEntity.entityTier.id != EntityTier.Id.Object)
        {
            ChangeHealthOverTimeEffect cDOTE = new ChangeHealthOverTimeEffect(StatusEffect.Id.Poisoned, DamageType.Poison, HEALTH_CHANGE, UnityEngine.Random.Range(MIN_TIME_TO_LIVE, MAX_TIME_TO_LIVE + 1), MAX_NUM_STACKS, modifierId, originUniqueId);
            cDOTE.SetModifier(effectModifier);
            // FX and flash play on every successful roll, but floating text appears only when
            // AddTemporalModifier returns true. The stack count shown is read back from the stored
            // modifier and falls back to 0 if none is found.
            bool initiatingATemporalModifier = targetEntity.AddTemporalModifier(cDOTE);
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.POISON_FX, targetEntity.transform.position);
            DoAfflictedEffect(targetEntity);
            if (initiatingATemporalModifier)
            {
                ITemporalModifier t = targetEntity.GetTemporalModifier(modifierId);
                int numStacks = 0;
                if (t != null)
                {
                    numStacks = t.GetAmountOfStacks();
                }
                targetEntity.uiDynamicWorldTextGroup.InformPoisoned(from, numStacks);
            }
        }
    }

    private void DoAfflictedEffect(Entity entity)
    {
        GameManager.instance.fxManager.FlashEntity(entity, 0.1f, ColorUtils.PoisonBrown);
        entity.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.PutTemporalEffectOnTargetModifier };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Boosts attributes when damage leaves hit points below a share of the maximum. Defaults are x1.5
/// attributes, a 0.3 threshold, 50 ticks and 1 stack.
/// </summary>
public class BaseEnrage : PassiveTalent, IActivateOnHit
{
    protected float attributesModifier;
    protected float enrageThreshold;
    protected int ttl;
    protected int maxStacks;
    protected AudioClip enrageAudio;

    public BaseEnrage(TalentRepository.TalentId talentId, string i18nKey, int talentLvl) : base(talentId, i18nKey, null, talentLvl)
    {
        attributesModifier = 1.5f;
        this.enrageThreshold = 0.3f;
        this.ttl = 50;
        maxStacks = 1;
    }

    public BaseEnrage WithSpecifics(float attributesModifier, float enrageThreshold, int ttl, int maxStacks)
    {
        this.attributesModifier = attributesModifier;
        this.ttl = ttl;
        this.maxStacks = maxStacks;
        this.enrageThreshold = enrageThreshold;
        return this;
    }

    public BaseEnrage WithAudios(string audioLocation)
    {
        // The clip is loaded only on the first call; later calls keep it even with a different
        // path.
        if(enrageAudio == null)
        {
            enrageAudio = Resources.Load<AudioClip>(audioLocation);
        }

        return this;
    }

    bool MeetsConditions(Entity e)
    {
        // The float cast avoids integer division: 29 of 100 HP gives 0.29, below the default 0.3,
        // so it enrages, while 30 of 100 does not.
        return ((float)e.GetHitPoints() / e.maxHitPoints) < (enrageThreshold);
    }

    public void Activate(Entity actor, int damageRecieved, DamageType mainDamageType, WeaponType.DamageType physicalDamageType)
    {
        
        if (damageRecieved > 0)
        {
            foreach (ModifierType mType in GetModifierTypes())
            {
                // Needs damage above 0 and no active Enrage modifier of this type, so hits taken
                // while enraged add nothing more.
                if (MeetsConditions(actor) && actor.GetTemporalModifier(mType, ModifierId.Enrage) == null)
                {
                    // The bonus is a pooled copy of the fixed attributes times (attributesModifier
                    // - 1): at 1.5, a fixed value of 10 gains 5.
                    Attributes attr = Attributes.PoolAttributes(actor.fixedAttributes).MultiplyBy(attributesModifier-1);
                    ChangeAttributesTemporalModifier chAttr = new ChangeAttributesTemporalModifier(StatusEffect.Id.Enraged, attr, ttl, maxStacks, ModifierId.Enrage);
                    actor.AddTemporalModifier(chAttr);

                    actor.bodyHandler.ChangeSize(1.3f, true);
                    actor.bodyHandler.ChangeColor(ColorUtils.Enrage);
                    if(enrageAudio != null)
                    {
                        GameManager.instance.audioManager.PlayRandomSFXAt(new AudioClip[] { enrageAudio }, actor.tile);
                    }
                }
            }
        }
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.Enraged };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.Enrage;
    }
}

/// <summary>
/// This abstractions only needs some well defined parameters
/// manually defined here, since it's super straight forward
/// and there is not much to play with.
/// </summary>
public class BaseFoodConsumptionChange : PassiveTalent, IValueModifier<float>
{
    /// <summary>
    /// Returned unchanged for any entity; the shorter constructor fixes talent level 1.
    /// </summary>
    float foodConsumptionPercentageChange;

    ModifierId modifierId;

    public BaseFoodConsumptionChange(float foodConsumptionPercentageChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource) : this(foodConsumptionPercentageChange, id, modId, i18nKey, iconResource, 1)
    {

    }
    public BaseFoodConsumptionChange(float foodConsumptionPercentageChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
        this.foodConsumptionPercentageChange = foodConsumptionPercentageChange;
        this.modifierId = modId;
    }

    public float GetModifierValue(Entity e)
    {
        return foodConsumptionPercentageChange;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.FoodConsumptionChange };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Holds a multiplicative physical crit rating change returned for any entity; the shorter
/// constructors chain to a null icon and level 1.
/// </summary>
public class BaseIncreaseCriticalRatingMultiplicative : PassiveTalent, IValueModifier<float>
{
    float multiplicativeCritChange;

    ModifierId modifierId;

    public BaseIncreaseCriticalRatingMultiplicative(float multiplicativeCritChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey) : this(multiplicativeCritChange, id, modId, i18nKey, null)
    {

    }
    public BaseIncreaseCriticalRatingMultiplicative(float multiplicativeCritChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource) : this(multiplicativeCritChange, id, modId, i18nKey, iconResource, 1)
    {

    }
    public BaseIncreaseCriticalRatingMultiplicative(float multiplicativeCritChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
        this.multiplicativeCritChange = multiplicativeCritChange;
        this.modifierId = modId;
    }

    public float GetModifierValue(Entity e)
    {
        return multiplicativeCritChange;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.PhysicalCritRatingModifier };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

public class BaseMultiplicativeHPRegenerationChange : PassiveTalent, IValueModifier<float>
{
    float hpRegenChange;

    ModifierId modifierId;

    public BaseMultiplicativeHPRegenerationChange(float hpRegenChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource = null) : this(hpRegenChange, id, modId, i18nKey, iconResource, 1)
    {

    }
    public BaseMultiplicativeHPRegenerationChange(float hpRegenChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
        this.hpRegenChange = hpRegenChange;
        this.modifierId = modId;
    }

    public float GetModifierValue(Entity e)
    {
        // For an entity where the talent is disabled, 1 is returned, which leaves a multiplicative
        // regeneration rate unchanged: 1.2 when enabled, 1 otherwise.
        if (IsTalentEnabled(e))
        {
            return hpRegenChange;
        }

        return 1;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.ChangeHPRegenerationMultiplicative };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Returns the same multiplicative speed factor for every entity; the constructors default the icon
/// to null and the level to 1.
/// </summary>
public class BaseMultiplicativeSpeedChange : PassiveTalent, IValueModifier<float>
{
    float multiplicativeSpeedChange;

    ModifierId modifierId;

    public BaseMultiplicativeSpeedChange(float multiplicativeSpeedChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey) : this(multiplicativeSpeedChange, id, modId, i18nKey, null)
    {

    }
    public BaseMultiplicativeSpeedChange(float multiplicativeSpeedChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource) : this(multiplicativeSpeedChange, id, modId, i18nKey, iconResource, 1)
    {

    }
    public BaseMultiplicativeSpeedChange(float multiplicativeSpeedChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
        this.multiplicativeSpeedChange = multiplicativeSpeedChange;
        this.modifierId = modId;
    }

    public float GetModifierValue(Entity e)
    {
        return multiplicativeSpeedChange;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.ChangeSpeed };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Suscribers to be able to activate on proximity!
/// </summary>
public class BaseCamouflaged : PassiveTalent, IActivateOnProximity
{
    /// <summary>
    /// Eight-side distance within which a checked tile breaks camouflage.
    /// </summary>
    protected int range;
    static readonly int TALENT_LVL = 1;

    public BaseCamouflaged(TalentRepository.TalentId talentId, string i18nKey, int range) : base(talentId, i18nKey, null, TALENT_LVL)
    {
        this.range = range;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.Camouflaged };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.BaseCamouflaged;
    }

    /// <summary>
    /// The owner's body handler must be a CamouflagedBodyRenderer for this cast to work. Camouflage
    /// breaks when the checked tile is within range or the owner has lost any hit points. With
    /// range 2, a tile 3 away triggers it only if the owner is hurt.
    /// </summary>
    public bool CheckAndActivateIfPossible(Entity checker, Tile proximityCheck)
    {
        CamouflagedBodyRenderer cBR = checker.bodyHandler as CamouflagedBodyRenderer;
        if (cBR.isCurrentlyCamouflaged)
        {
            if ((Tile.EightSideDistance(checker.tile, proximityCheck) <= range) || checker.hitPoints < checker.maxHitPoints)
            {
                //RIght before attacking! Cancel camouflageing!
                cBR.isCurrentlyCamouflaged = false;
                // Clearing the flag first makes later checks return false, so the sound and
                // animation happen once per camouflage. DeCamouflage receives the length of the
                // clip that is played next.
                checker.PlayGotHitSound();
                Animation cloakingAnimation = cBR.bodyRenderer.GetComponent<Animation>();
                //break camouflage
                cBR.DeCamouflage(cloakingAnimation.clip.length);
                cloakingAnimation.Play();

                return true;
            }
        }
        return false;
    }
}

public class BaseChangeLineOfSight : PassiveTalent, IValueModifier<int>
{
    /// <summary>
    /// Integer line-of-sight change, returned for any entity.
    /// </summary>
    int lineOfSightChange;

    ModifierId modifierId;

    public BaseChangeLineOfSight(int lineOfSightChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource) : this(lineOfSightChange, id, modId, i18nKey, iconResource, 1)
    {

    }
    public BaseChangeLineOfSight(int lineOfSightChange, TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
        this.lineOfSightChange = lineOfSightChange;
        this.modifierId = modId;
    }

    public int GetModifierValue(Entity e)
    {
        return lineOfSightChange;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.ChangeLineOfSight };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// On death, spawns NPCs from a template around the death tile, at a level scaled from the dead
/// entity's level.
/// </summary>
public class BaseDieAndSpawn : PassiveTalent, IActivateOnDeath
{
    protected NPCTemplate.Id npcTemplateId;
    protected float spawnHPHandicap;
    protected int minNumSplits;
    protected int maxNumSplits;

    static readonly int TALENT_LVL = 1;
    public BaseDieAndSpawn(TalentRepository.TalentId talentId, string i18nKey, NPCTemplate.Id npcTemplateId, int minNumSplits, int maxNumSplits, float spawnHPHandicap) : base(talentId, i18nKey, null, TALENT_LVL)
    {
        this.npcTemplateId = npcTemplateId;
        this.spawnHPHandicap = spawnHPHandicap;
        this.minNumSplits = minNumSplits;
        this.maxNumSplits = maxNumSplits;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.DieAndRespawn };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.BaseDieAndSpawn;
    }

    /// <summary>
    /// Returns the spawning routine rather than running it; the caller invokes it later with the
    /// death tile and the dead entity's level.
    /// </summary>
    public System.Action<Tile, int> Activate(Entity actor)
    {
        return DoAfterDeath;
    }

    private void DoAfterDeath(Tile deathlocation, int levelOfEntityThatDied)
    {
        // The split count includes maxNumSplits. Tiles within 2 are sorted nearest first by
        // eight-side distance, so spawns fill the closest walkable tiles. Fewer spawn if too few
        // are walkable, and a count of 0 still spawns one, because the limit is checked after each
        // spawn.
        int numSplits = UnityEngine.Random.Range(minNumSplits, maxNumSplits + 1);
        int amountSplitted = 0;
        HashSet<Tile> around = Tile.GetAround(deathlocation, 2, false);
        List<Tile> toList = new List<Tile>(around);
        toList.Sort((t1, t2) => Tile.EightSideDistance(deathlocation, t1) - Tile.EightSideDistance(deathlocation, t2));
        foreach (Tile t in toList)
        {
            if (t.EntityCanWalkTo())
            {
                // The spawn level is the dead entity's level times spawnHPHandicap, rounded and at
                // least 1. Level 6 at 0.5 gives 3; level 1 at 0.3 rounds to 0 and is raised to 1.
                // Each spawn's energy is set to -1.
                Entity spawned = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(npcTemplateId), Mathf.Max(1, Mathf.RoundToInt(levelOfEntityThatDied * spawnHPHandicap)));
                t.AddEntity(spawned);
                spawned.PlayGotHitSound();
                spawned.ChangeEnergyTo(-1);
                amountSplitted += 1;
                if (amountSplitted >= numSplits)
                {
                    break;
                }
            }
        }
        // Line of sight is refreshed after all spawns, but only when a player exists.
        if (GameManager.instance.player != null)
        {
            GameManager.instance.player.UpdateLoS();
        }

    }
}

/// <summary>
/// Magical crit rating increase, returned unchanged for any entity.
/// </summary>
public class BaseMagicalCritChangeIncrease : PassiveTalent, IValueModifier<float>
{
    protected float critRatingIncrease;
    protected ModifierId modifierId;

    public BaseMagicalCritChangeIncrease(float critRatingIncrease, TalentRepository.TalentId talentId, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, talentLvl)
    {
        this.critRatingIncrease = critRatingIncrease;
        this.modifierId = modId;

    }

    public float GetModifierValue(Entity e)
    {
        return critRatingIncrease;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.MagicalCritRatingModifier };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Use with caution! It can be used for both ambushing and for accurateSnipe which
/// could result in weird effects!
/// </summary>
public class BaseMultiplicativeMovementCostChange : PassiveTalent, IChangeMovementCost
{
    float multiplicativeMovementCostChange;
    ModifierId modifierId;

    public BaseMultiplicativeMovementCostChange(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
        // Defaults to 1, a neutral multiplier, until WithSpecifics sets the factor.
        this.multiplicativeMovementCostChange = 1f;
        this.modifierId = modId;
    }

    public BaseMultiplicativeMovementCostChange WithSpecifics(float multiplicativeMovementCostChange)
    {
        this.multiplicativeMovementCostChange = multiplicativeMovementCostChange;
        return this;
    }

    public float GetMovementCostModifier()
    {
        return multiplicativeMovementCostChange;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.ChangeMovementCost };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Reports ModifierId.ChangeMaxCarringCapacity whatever talent id is passed in, and returns the
/// same multiplicative carrying change for any owner.
/// </summary>
public class CarryMoreWeight : PassiveTalent, IValueModifier<float>
{
    float percentageChanged;

    public CarryMoreWeight(TalentRepository.TalentId id, string i18n, string iconResource, int talentLvl, float percentageChanged) : base(id, i18n, iconResource, talentLvl)
    {
        this.percentageChanged = percentageChanged;
    }

    public float GetModifierValue(Entity mOwner)
    {
        return percentageChanged;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.ChangeMaxCarringCapacityMultiplicative };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.ChangeMaxCarringCapacity;
    }
}

public class ChangeAttributesPassive : PassiveTalent, IChangeAttributes
{
    //Let sub-classes select this!
    protected ModifierId modifierId;

    protected Attributes attributes;
    protected float percentage;

    public ChangeAttributesPassive(Attributes attributes, float percentage, TalentRepository.TalentId talentId, ModifierId modId, string i18nKey, string iconResource, int talentLvl = 1) : base(talentId, i18nKey, iconResource, talentLvl)
    {
        this.attributes = attributes;
        this.percentage = percentage;
        this.modifierId = modId;
    }

    public void ApplyEffect(Attributes currentAttributes, Entity attributesOwner)
    {
        // A pooled copy of the current attributes is multiplied by attributes and then by
        // percentage, and AddAndRelease merges it back. The change is therefore proportional to
        // the values present at call time, and applying it twice compounds.
        currentAttributes.AddAndRelease(Attributes.PoolAttributes(currentAttributes).MultiplyBy(attributes).MultiplyBy(percentage));
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.ChangeAttributesModEffect };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}

/// <summary>
/// Resistance against one damage type. GetDamageTypeResistance returns it only when the incoming
/// type's id matches, and 0 for every other type. The shorter constructor sets no icon, and both
/// constructors use level 1.
/// </summary>
public class ChangeDamageResistance : PassiveTalent, IDamageTypeResistance
{
    DamageType.Id damageType;
    float resistance;

    ModifierId specificDamageVulnerabilityTypeModId;

    //The iconResource null, since we won't show it anyway!
    public ChangeDamageResistance(TalentRepository.TalentId talentId, ModifierId specificDamageVulnerabilityTypeModId, string i18nKey, DamageType.Id damageTypeVulnerability, float percentage) : this(talentId, specificDamageVulnerabilityTypeModId, i18nKey, null, damageTypeVulnerability, percentage)
    {

    }

    public ChangeDamageResistance(TalentRepository.TalentId talentId, ModifierId specificDamageVulnerabilityTypeModId, string i18nKey, string iconResource, DamageType.Id damageType, float resistance) : base(talentId, i18nKey, iconResource, 1)
    {
        this.damageType = damageType;
        this.resistance = resistance;
        this.specificDamageVulnerabilityTypeModId = specificDamageVulnerabilityTypeModId;
    }

    static readonly ModifierType[] modTypes = { FixedModifierType.DamageTypeResistance };
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return specificDamageVulnerabilityTypeModId;
    }

    public float GetDamageTypeResistance(Entity e, DamageType incomingDamageType)
    {
        if (damageType == incomingDamageType.GetId())
        {
            return resistance;
        }
        return 0;
    }
}

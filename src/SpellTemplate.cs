/*
 * Defines the abstract base for spells. Each constructed instance registers itself in
 * SpellRepository's static tables, and the chained With/Set methods then adjust cost, threat,
 * tearing, sound and learnability. CastIfPosible validates the target with TargetValid, checks
 * arcane threads and mana, and runs the subclass's DoSpellCast at the effective level. It then
 * deducts mana and threads and adds threat. Range and mana cost are scaled by spell level through
 * Formulas, and the same values feed the localized description and the player's targeting
 * highlight. Icons and casting sounds are loaded from Resources on first use and cached on the
 * instance.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;

public abstract class SpellTemplate
{

    protected static readonly string BASE_SPELL_SOUND_LOCATION = "Audio/FX/Spells/";

    /// <summary>
    /// Prefix for every spell's localization keys; WithDescription joins it to the name passed in.
    /// </summary>
    protected static readonly string I18N_BASE = "spell.";


    protected static readonly string I18N_DESCRIPTION_SUFIX = ".description";

    protected static readonly string I18N_MANA = "spell.mana";



    protected static readonly string I18N_TARGET_BLOCKED = "spell.target.blocked";

    protected static readonly string I18N_MANA_COST_PREFIX = "spell.cost";

    protected static readonly string I18N_ARCANE_THREAD_STRENGHT_COST = "arcane.thread.strength.cost";
    protected static readonly string I18N_SUSTAINED_ARCANE_THREAD_STRENGHT_COST = "sustained.arcane.thread.strength.cost";

    static readonly string I18N_MIN_RANGE_TRANSLATION_PREFIX = "spell.min.range";
    static readonly string I18N_MAX_RANGE_TRANSLATION_PREFIX = "spell.max.range";

    static readonly string ICONS_PATH = "UI/Spells/";
    static readonly string DEFAULT_ICON_NAME = "default";

    static readonly string I18N_ARCANE_THREAD_STRENGHT_INSUFICIENT_FOR_SUSTAINED = "arcane.thread.insuficient.for.sustained";
    static readonly string I18N_ARCANE_THREAD_STRENGHT_INSUFICIENT = "arcane.thread.insuficient";



    protected static readonly string I18N_HAS_TEARING_PREFIX = "has.tearing.prefix";

    protected static readonly string I18N_HAS_TEARING_SUFIX = "has.tearing.sufix";

    /// <summary>
    /// Resource name under BASE_SPELL_SOUND_LOCATION; while it stays null the spell has no casting
    /// sound.
    /// </summary>
    private string soundResourceName;
    /// <summary>
    /// Cache filled by GetInitialCastingSounds; it stays null until a clip loads.
    /// </summary>
    private AudioClip[] initialCastingSounds;
    protected bool canTargetSelf;
    protected bool targetTileNeedsToBeFree;
    protected bool ignoreLineOfSight;
    protected string i18nSpellDescription;


    private string i18nSpellName;
    protected SpellTemplate.Id id;
    protected int manaCost;
    protected int baseMinRange;
    protected int baseMaxRange;
    /// <summary>
    /// Both targeting flags start true, so NeedsATarget returns true unless a subclass clears both.
    /// </summary>
    protected bool targetsEntitiesOnly = true;
    protected bool targetsTiles = true;
    /// <summary>
    /// True means TargetValid and the targeting highlight require a clear straight path from the
    /// actor to the tile.
    /// </summary>
    protected bool pathCanNotBeBlocked = true;
    protected bool isUsableInWorldMap;

    protected int arcaneThreadsCost;
    protected Sprite icon;

    protected float spellThreat;

    protected float tearingAmount;

    protected float learningDifficulty;
    protected SpellTemplate.SchoolType schoolType;

    /// <summary>
    /// Keys SpellRepository.spellsById; GetIcon also joins it to ICONS_PATH to find the icon
    /// sprite.
    /// </summary>
    public enum Id
    {
        None,
        SyphoningBold,
        NatureRegeneration,
        NaturesTwister,
        SummonCraws,
        SunBolt,
        SummonBeast,
        Teleportation,
        DetectTrapsEnchantment,
        Unlock,
        Lock,
        CreateFood,
        MagicMissiles,
        LightningShock,
        FireFlare,
        WaterShield,
        WaterSplash,
        DivineAegis,
        PhantomPresence,
        FrostNova,
        FrostBolt,
        CreateDoor,
        ClearPath,
        FireBall,
        LightningBolt,
        ChainLightning,
        FallingBoulder,
        ShatteringBolt,
        SummonLesserElementals,
        HolyBolt,
        RaiseLesserUndead,
        SummonFungalSpores,
        SummonQueensGuard,
        AcidBolt,
        SummonSmallShadowFiends,
        ShadowRay,
        MagicDeflectionShield,
        PhysicalDeflectionShield,
        CreateBlackHole,
        SummonTownGuard,
        TeleportAway,
        WindShield,
        SummonBeastNPC,
        DimensionalShatter,
        RaiseVineWall,
        BarkSkin,
        FlamingBolt,
        SummonShadowArmy,
        SummonVinscianCaravanGuard,
        SummonGreaterElementals

    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a named school; the constructor also
    /// lists Earth and Air spells for druids.
    /// </summary>
    public enum SchoolType
    {
        Dark = 1,
        Earth,
        Arcane,
        Fire,
        Water,
        Divine,
        Air
    }

    /// <summary>
    /// Constructing a spell is also its registration. It fills in defaults (one arcane thread, no
    /// tearing, base threat, difficulty 1, not usable on the world map), then adds itself to the
    /// static repository tables.
    /// </summary>
    public SpellTemplate(SpellTemplate.Id id, int manaCost, int baseMinRange, int baseMaxRange, SchoolType schoolType)
    {
        this.id = id;
        this.baseMinRange = baseMinRange;
        this.baseMaxRange = baseMaxRange;
        this.schoolType = schoolType;
        this.spellThreat = ThreatDefines.SPELL_BASE_THREAD;
        this.manaCost = manaCost;
        this.isUsableInWorldMap = false;
        this.learningDifficulty = 1;

        this.arcaneThreadsCost = 1; //default

        this.tearingAmount = 0;


        // The three repository collections are created together on the first construction, so
        // checking spellsById alone is enough.
        if (SpellRepository.spellsById == null)
        {
            SpellRepository.spellsById = new Dictionary<Id, SpellTemplate>();
            SpellRepository.learnableSpells = new List<SpellTemplate>();
            SpellRepository.learnableSpellsByClass = new Dictionary<EntityClass.Id, List<SpellTemplate>>();

        }
        SpellRepository.learnableSpells.Add(this);
        // Dictionary.Add throws ArgumentException for an id that is already registered, and this
        // instance is by then in learnableSpells.
        SpellRepository.spellsById.Add(id, this);


        if (!SpellRepository.learnableSpellsByClass.ContainsKey(EntityClass.Id.Mage))
        {
            SpellRepository.learnableSpellsByClass.Add(EntityClass.Id.Mage, new List<SpellTemplate>());
        }

        // Every spell starts out learnable by mages; SetAsNonLearnable removes it again.
        SpellRepository.learnableSpellsByClass[EntityClass.Id.Mage].Add(this);


        if (schoolType == SchoolType.Earth || schoolType == SchoolType.Air)
        {
            if (!SpellRepository.learnableSpellsByClass.ContainsKey(EntityClass.Id.Druid))
            {
                SpellRepository.learnableSpellsByClass.Add(EntityClass.Id.Druid, new List<SpellTemplate>());
            }
            SpellRepository.learnableSpellsByClass[EntityClass.Id.Druid].Add(this);
        }

    }


    /// <summary>
    /// The chained setters all return this, so a subclass constructor call can be followed by calls
    /// such as WithDescription(...).WithTearing(...).
    /// </summary>
    public SpellTemplate WithSpecificArcaneThreadsCost(int arcaneThreadsCost)
    {
        this.arcaneThreadsCost = arcaneThreadsCost;
        return this;
    }

    public SpellTemplate WithSpecificSpellThreat(float spellThreat)
    {
        this.spellThreat = spellThreat;
        return this;
    }

    /// <summary>
    /// Scales a value only when the hit was critical. With no actor a fixed 1.5 applies, so 10
    /// becomes 15; otherwise the caster's magical crit modifier from Formulas is used.
    /// </summary>
    public virtual float GetCritialEffect(Entity actor, bool wasCritical, float affectedValue)
    {
        if (wasCritical)
        {
            if (actor == null)
            {
                affectedValue = affectedValue * 1.5f;
            }
            else
            {
                affectedValue = affectedValue * Formulas.GetMagicalCritModifier(actor);

            }
        }
        return affectedValue;
    }


    public SpellTemplate WithTearing(float tearingAmount)
    {
        this.tearingAmount = tearingAmount;
        return this;
    }

    public SpellTemplate SetUsableOnWorldMap()
    {
        this.isUsableInWorldMap = true; ;
        return this;
    }

    /// <summary>
    /// Removes the spell from the general and per-class learnable lists but keeps it in spellsById,
    /// so lookup by id still works.
    /// </summary>
    public SpellTemplate SetAsNonLearnable()
    {
        SpellRepository.learnableSpells.Remove(this);
        foreach (List<SpellTemplate> l in SpellRepository.learnableSpellsByClass.Values)
        {
            l.Remove(this);
        }
        return this;
    }

    public SpellTemplate SetLearnDifficulty(float learningDifficulty)
    {
        this.learningDifficulty = learningDifficulty;
        return this;
    }

    public float GetBaseLearningDifficulty()
    {
        return this.learningDifficulty;
    }

    /// <summary>
    /// Builds both keys from one name: "fireball" gives "spell.fireball" and
    /// "spell.fireball.description".
    /// </summary>
    public SpellTemplate WithDescription(string i18nSpellName)
    {
        this.i18nSpellName = I18N_BASE + i18nSpellName; ;
        this.i18nSpellDescription = I18N_BASE + i18nSpellName + I18N_DESCRIPTION_SUFIX; ;
        return this;
    }

    public bool NeedsATarget()
    {
        return targetsEntitiesOnly || targetsTiles;
    }

    public SpellTemplate WithSoundCastingSound(string soundResourceName)
    {
        this.soundResourceName = soundResourceName;
        return this;
    }

    /// <summary>
    /// Tearing only hurts a caster that exists and cast the spell directly, not through an item.
    /// </summary>
    protected static void DoTearingIfNeeded(Entity actor, bool fromItem, float tearingAmount)
    {
        if (actor != null && !fromItem)
        {
            // The +1 is added before truncation, so any tearing deals at least 1 arcane damage, and
            // a spell without tearing deals none. E.g. 100 max HP at 0.05 gives (int)(5 + 1) = 6.
            int amount = (int)(actor.maxHitPoints * tearingAmount + 1);
            if (tearingAmount > 0)
            {
                GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ARCANE_EXPLOTION, actor.gameObject);
                // The damage has no source entity and is of type Arcane, so the caster is hurting
                // itself for casting.
                actor.ReduceHitPoints(null, DamageType.Arcane, amount, 0, false, true, true, WeaponType.DamageType.NOT_PHYSICAL);
            }
        }

    }

    /// <summary>
    /// Loads the clip on the first call and caches it in a one-element array. If the resource is
    /// missing, the warning is logged and null is returned on every call, because the cache stays
    /// empty.
    /// </summary>
    public AudioClip[] GetInitialCastingSounds()
    {

        if (soundResourceName != null)
        {
            if (initialCastingSounds == null)
            {
                AudioClip clip = Resources.Load<AudioClip>(BASE_SPELL_SOUND_LOCATION + this.soundResourceName);
                if (clip != null)
                {
                    initialCastingSounds = new AudioClip[] { clip };
                }
                else
                {
                    Debug.LogWarning("Sound for location <" + BASE_SPELL_SOUND_LOCATION + this.soundResourceName + "> missing");
                }


            }
            return initialCastingSounds;
        }
        return null;
    }

    /// <summary>
    /// Scales the base cost by the level modifier and rounds it. For example, 10 mana at a modifier
    /// of 1.26 gives 12.6, which becomes 13.
    /// </summary>
    protected virtual int GetBaseManaCost(int spellLevel)
    {
        return Mathf.RoundToInt(manaCost * Formulas.GetSpellManaCostModifierByLevel(spellLevel));
    }

    /// <summary>
    /// Subclasses change the cost by overriding GetBaseManaCost; casting, the affordability check
    /// and the description all read the cost through here.
    /// </summary>
    public int GetManaCost(int spellLevel)
    {
        var baseMana = GetBaseManaCost(spellLevel);

        return baseMana;


    }


    /// <summary>
    /// Returns only the cache, so it is null until GetInitialCastingSounds has loaded the clip.
    /// </summary>
    public AudioClip[] GetCastingAudioClips()
    {
        return initialCastingSounds;
    }

    public Id GetId()
    {
        return id;
    }

    public SchoolType GetSchoolType()
    {
        return schoolType;
    }

    /// <summary>
    /// A pending Quicken effect on an entity scales the cost before the comparison. For example, 10
    /// mana against a cost of 12 at 0.5 compares 10 with 6 and passes. Exactly enough mana also
    /// passes.
    /// </summary>
    public bool HasEnoughMana(IManaContainer e, int spellLevel)
    {
        float modifier = 1;
        if (e is Entity)
        {
            QuickenSpellEffect f = (e as Entity).GetTemporalModifier(TemporalModifierType.QuickenSpell, ModifierId.QuickenSpell) as QuickenSpellEffect;
            if (f != null)
            {
                modifier = f.GetManaCostModifier();
            }
        }

        return e.GetCurrentMana() - Mathf.RoundToInt((GetManaCost(spellLevel)) * modifier) >= 0;
    }

    protected void DeductManaCost(IManaContainer e, int castManaCost)
    {
        e.UseMana(castManaCost);

    }


    /// <summary>
    /// Returns the base minimum whatever the entity or level.
    /// </summary>
    public int GetMinRange(Entity e, int spellLevel)
    {
        return baseMinRange;
    }

    public virtual int GetMaxRange(Entity e, int spellLevel)
    {
        // Ranges of 0 or 1 (self or adjacent) are not scaled, so level modifiers cannot stretch a
        // touch spell.
        if (baseMaxRange <= 1)
        {
            return baseMaxRange;
        }

        // For example, a base range of 5 with a level modifier of 1.2 gives 6.
        return Mathf.RoundToInt(baseMaxRange * Formulas.GetSpellMaxRangeModifierByLevel(spellLevel));
    }

    public virtual string GetRangeTranslation(Entity e, int spellLevel)
    {
        int min = GetMinRange(e, spellLevel);
        int max = GetMaxRange(e, spellLevel);

        string answer = string.Empty;
        // The maximum line is shown for any range of at least 1, but the minimum only when it
        // exceeds 1, since a minimum of 0 or 1 limits nothing.
        if (max >= 1)
        {
            answer = LanguageManager.Instance.GetTextValue(I18N_MAX_RANGE_TRANSLATION_PREFIX) + " " + max + "\n";
        }
        if (min > 1)
        {
            answer = answer + LanguageManager.Instance.GetTextValue(I18N_MIN_RANGE_TRANSLATION_PREFIX) + " " + min + "\n";
        }
        return answer;
    }

    /// <summary>
    /// Only the player gets the on-screen message; NPC failures stay silent.
    /// </summary>
    protected void InformIfPlayer(Entity actor, string i18nKey)
    {
        if (actor != null && actor is Player)
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(i18nKey);
        }
    }

    /// <summary>
    /// All checks apply only to tile-targeting spells; otherwise the target is always valid. The
    /// order of the checks decides which message the player sees when several fail.
    /// </summary>
    public virtual bool TargetValid(Entity actor, Tile targetTile, int spellLevel)
    {


        if (targetsTiles)
        {

            if (targetTile == null)
            {
                InformIfPlayer(actor, ActionResult.I18N_NO_ENEMY);

                return false;
            }

            if (!canTargetSelf)
            {
                if (targetTile.Equals(actor.tile))
                {
                    InformIfPlayer(actor, ActionResult.I18N_CAN_NOT_TARGET_SELF);

                    return false; // can't target self
                }
            }

            // A caster with no view set fails this check, even for spells that ignore line of
            // sight.
            if (actor.canView == null || (!ignoreLineOfSight && this.NeedsATarget() && !actor.canView.Contains(targetTile)))
            {
                InformIfPlayer(actor, TranslateUtils.I18N_TARGET_NEEDS_TO_BE_IN_SIGHT);

                return false; // has no line of sight to target
            }

            if (!ignoreLineOfSight && !(actor.canView.Contains(targetTile)))
            {
                InformIfPlayer(actor, ActionResult.I18N_CANT_SEE_WHATS_THERE);

                return false; // has no line of sight to target
            }

            // A caster targeting its own tile skips the path test.
            if (pathCanNotBeBlocked)
            {

                if (!targetTile.Equals(actor.tile))
                {
                    List<Tile> path = Tile.GetFromToPath(actor.tile, targetTile);
                    if (!Tile.IsPathBetweenClear(path, true))
                    {
                        InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);

                        return false;
                    }
                }
            }

            if (targetsEntitiesOnly && !targetTile.HasEntity())
            {
                InformIfPlayer(actor, ActionResult.I18N_NO_ENEMY);

                return false; // has no target entity (spell only targets entities)
            }

            if (targetTileNeedsToBeFree && targetTile.HasEntity())
            {
                InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);

                return false; // target tile is blocked
            }



            // Both range checks use the effective level (including NPC challenge and item
            // bonuses), so boosted casters can reach further.
            if (Tile.EightSideDistance(targetTile, actor.tile) < GetMinRange(actor, GetEffectiveSpellLevel(spellLevel, actor)))
            {
                InformIfPlayer(actor, ActionResult.I18N_TOO_NEAR);

                return false; // target tile too close
            }

            if (Tile.EightSideDistance(targetTile, actor.tile) > GetMaxRange(actor, GetEffectiveSpellLevel(spellLevel, actor)))
            {
                InformIfPlayer(actor, ActionResult.I18N_TOO_FAR);

                return false; // target tile too far
            }
        }

        return true; // default behaviour
    }

    /// <summary>
    /// Adds the challenge-dungeon bonus for NPCs and the levels from each spell-level item
    /// modifier. For example, an NPC with a bonus of 1 and one item adding 2 casts a level 3 spell
    /// at level 6.
    /// </summary>
    protected int GetEffectiveSpellLevel(int baseSpellLevel, Entity actor)
    {
        int challensLvlIncrease = 0;
        if (actor is NPC)
        {
            challensLvlIncrease = challensLvlIncrease + DungeonMetaInfoCreator.GetPlayerChallengeDungeonDiffIncreaseAmount(DungeonMetaInfoCreator.ChallengeDungeonDiffIncrease.STRONGER_ENEMIES);
        }

        var temporalModifiersSpellLevel = actor.GetItemModifiers(TemporalModifierType.IncreaseSpellsLevel);
        foreach (IModifier l in temporalModifiersSpellLevel)
        {
            // Every modifier returned for IncreaseSpellsLevel is expected to be an
            // IncreaseCastSpellLevelEffect.
            challensLvlIncrease = challensLvlIncrease + (l as IncreaseCastSpellLevelEffect).GetAddedSpellLevels();
        }


        return baseSpellLevel + challensLvlIncrease;
    }

    /// <summary>
    /// Overload for ordinary casts, which are treated as not coming from an item.
    /// </summary>
    public bool CastIfPosible(Entity actor, IManaContainer manaContainer, Tile targetTile, int spellLevel)
    {
        return CastIfPosible(actor, manaContainer, targetTile, spellLevel, false);
    }

    public bool CastIfPosible(Entity actor, IManaContainer manaContainer, Tile targetTile, int spellLevel, bool fromItem)
    {
        ActionResult actionResult;
        bool answer = false;

        // With neither actor nor mana container (status-effect casting), the spell runs with no
        // target check, cost, threat or queued result, and reports success.
        if (actor == null && manaContainer == null)
        {
            // actor don't have settings for spells / and has no mana container (status effect behavior)
            DoSpellCast(actor, targetTile, spellLevel, fromItem);
            return true;
        }


        bool targetValid = this.TargetValid(actor, targetTile, spellLevel);

        // Threads are checked before mana. An invalid target or too few threads returns false;
        // TargetValid and the thread check handle the message.
        if (targetValid && ArcaneThreadStrengthSuficient(actor, manaContainer))
        {
            if (!HasEnoughMana(manaContainer, spellLevel))
            {

                // A lack of mana only produces a message when the container is the player.
                if (manaContainer is Player)
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_OOM, Color.blue);

                }
            }
            else
            {


                if (targetTile != null)
                {
                    actor.FaceToward(targetTile);
                }

                // The cast runs at the effective level, while the mana deducted below uses the
                // caster's own level.
                actionResult = DoSpellCast(actor, targetTile, GetEffectiveSpellLevel(spellLevel, actor), fromItem);

                if (actionResult.couldTakeAction)
                {
                    int manaCost = GetManaCost(spellLevel);

                    // Quicken is used only when the caster pays from its own mana. It scales both
                    // the mana and the energy of this cast, then is removed so it applies once.
                    if (manaContainer is Entity && ((manaContainer as Entity).Equals(actor)))
                    {
                        QuickenSpellEffect f = actor.GetTemporalModifier(TemporalModifierType.QuickenSpell, ModifierId.QuickenSpell) as QuickenSpellEffect;
                        if (f != null)
                        {
                            manaCost = Mathf.RoundToInt(manaCost * f.GetManaCostModifier());
                            actionResult.energyUsed = Mathf.RoundToInt(f.GetEnergyCostModifier() * actionResult.energyUsed);
                            actor.RemoveTemporalModifiers(TemporalModifierType.QuickenSpell, ModifierId.QuickenSpell);
                        }
                    }

                    DeductManaCost(manaContainer, manaCost);

                    // Sustained spells take their threads from the target entity (the entity on
                    // the tile, or the caster when there is none) and record them as sustained.
                    // Other spells use threads only when the caster pays its own mana.
                    if (this is IUsesSustainedArcaneThreadStrength)
                    {
                        IUsesSustainedArcaneThreadStrength usesSustainedSpell = this as IUsesSustainedArcaneThreadStrength;
                        Entity target;
                        if (targetTile != null)
                        {
                            target = targetTile.entity;
                        }
                        else
                        {
                            target = actor;
                        }
                        if (target == null)
                        {
                            target = actor; //spell target self
                        }




                        target.UseArcaneThreads(usesSustainedSpell.GetSustainedArcaneThreadStrengthUsed());
                        target.AddSustainedArcaneThreadsUsed(usesSustainedSpell.GetSustainedArcaneThreadStrengthUsed());

                    }
                    else if (manaContainer.Equals(actor)) // (casting self)
                    {
                        actor.UseArcaneThreads(GetArcaneThreadsCost());
                    }
                    answer = true;
                }
                // The result is queued even when the cast could not take its action, so its energy
                // use still goes through the queue.
                actor.EnqueueResult(actionResult);

            }
        }

        // Threat is added only after a real, successful cast.
        if (answer && actor != null)
        { //increse threat
            actor.AddThreat(GetThreatGenerated());
        }

        return answer;
    }

    protected virtual float GetThreatGenerated()
    {
        return spellThreat;
    }

    /// <summary>
    /// Sustained spells need threads left on the caster. Other spells need them only when the
    /// caster pays the mana, so casts paid from another container skip this check.
    /// </summary>
    public bool ArcaneThreadStrengthSuficient(Entity actor, IManaContainer manaContainer)
    {
        if (this is IUsesSustainedArcaneThreadStrength)
        {
            if (actor.GetArcaneThreadsAmount() > 0)
            {
                return true;
            }
            //inform arcane threads sustained spell not available

            InformIfPlayer(actor, I18N_ARCANE_THREAD_STRENGHT_INSUFICIENT_FOR_SUSTAINED);
            return false;
        }

        if (manaContainer.Equals(actor))
        {
            if (actor.GetArcaneThreadsAmount() > 0)
            {
                return true;
            }
            //inform arcane threads usage not available

            InformIfPlayer(actor, I18N_ARCANE_THREAD_STRENGHT_INSUFICIENT);
            return false;
        }

        return true;

    }

    /// <summary>
    /// Hook to refresh the caster's line of sight after a cast that may change what it can see.
    /// </summary>
    public virtual void UpdateActorLoSActerCast(Entity actor)
    {
        actor.UpdateLoS(); // update any changes.
    }

    /// <summary>
    /// Runs the effect directly, skipping validation, costs, threat and the queue, and drops the
    /// ActionResult.
    /// </summary>
    public void DoSpellCastAsIf(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        DoSpellCast(actor, targetTile, spellLevel, fromItem);
    }

    protected abstract ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem);


    public bool IsUsableInWorldmap()
    {
        return isUsableInWorldMap;
    }

    /// <summary>
    /// Looks up a sprite named after the id, falls back to the default icon, and caches whichever
    /// loads.
    /// </summary>
    public Sprite GetIcon()
    {
        if (icon == null)
        {
            icon = Resources.Load<Sprite>(ICONS_PATH + id);
            if (icon == null)
            {
                icon = Resources.Load<Sprite>(ICONS_PATH + DEFAULT_ICON_NAME);
            }
        }

        return icon;
    }

    /// <summary>
    /// Appends the effective level as a Roman numeral, computed for the player. If LanguageManager
    /// throws ArgumentNullException, the raw localization key is shown instead.
    /// </summary>
    public string GetName(int spellLevel)
    {
        int effectiveSpellLevel = GetEffectiveSpellLevel(spellLevel, GameManager.instance.player);
        try
        {

            return LanguageManager.Instance.GetTextValue(i18nSpellName) + " " + TranslateUtils.ToRomanNumber(effectiveSpellLevel);
        }
        catch (System.ArgumentNullException e)
        {
            Debug.LogError(e);
            return i18nSpellName + " " + TranslateUtils.ToRomanNumber(effectiveSpellLevel);
        }
    }

    /// <summary>
    /// not supporting effective level ... avoid usage oif this
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        return LanguageManager.Instance.GetTextValue(i18nSpellName);
    }

    /// <summary>
    /// assumes spell target
    /// </summary>
    public void DoTargetingForOnEnemy(int spellLevel)
    {
        Player player = GameManager.instance.player;
        List<Tile> path = Tile.GetFromToPath(player.tile, player.targetedTile);

        Tile.FollowTargetingPath(!this.pathCanNotBeBlocked, false, path,
           this.canTargetSelf, this.GetMinRange(player, spellLevel), this.GetMaxRange(player, spellLevel), targetTileNeedsToBeFree,
                true, targetsEntitiesOnly, true, true, !ignoreLineOfSight, this.CustomIsValidFuncForHighlighting);



    }

    /// <summary>
    /// Subclasses override this to add rules for which tiles get highlighted; the base accepts
    /// every tile.
    /// </summary>
    protected virtual bool CustomIsValidFuncForHighlighting(Tile fromTile, Tile toTile)
    {
        return true;
    }


    /// <summary>
    /// Built from the spell-specific text, range, mana cost and thread cost, each on its own line.
    /// Tearing adds one more line only when it is positive. The ranges and specifics use the
    /// player's effective level.
    /// </summary>
    public virtual string GetDescription(int spellLevel)
    {
        int effSpellLevel = GetEffectiveSpellLevel(spellLevel, GameManager.instance.player);

        string answer = DescribeSpellSpecifics(GameManager.instance.player, effSpellLevel) + "\n"

           + GetRangeTranslation(GameManager.instance.player, effSpellLevel) + GetManaCostTranslation(spellLevel) + "\n" + GetArcaneThreadStreneghUsageTranslation();

        if (this.tearingAmount > 0)
        {
            answer = answer + "\n" + LanguageManager.Instance.GetTextValue(I18N_HAS_TEARING_PREFIX) + " "
               + TranslateUtils.FormatAsPercentage(this.tearingAmount) + " " + LanguageManager.Instance.GetTextValue(I18N_HAS_TEARING_SUFIX);

        }

        return answer;
    }

    /// <summary>
    /// The number is joined straight after the localized text with no space. Sustained spells show
    /// their sustained amount instead of the per-cast cost.
    /// </summary>
    public string GetArcaneThreadStreneghUsageTranslation()
    {
        if (this is IUsesSustainedArcaneThreadStrength)
        {
            return LanguageManager.Instance.GetTextValue(I18N_SUSTAINED_ARCANE_THREAD_STRENGHT_COST) +
                (this as IUsesSustainedArcaneThreadStrength).GetSustainedArcaneThreadStrengthUsed();
        }
        return LanguageManager.Instance.GetTextValue(I18N_ARCANE_THREAD_STRENGHT_COST) + this.GetArcaneThreadsCost();
    }

    public virtual int GetArcaneThreadsCost()
    {
        return this.arcaneThreadsCost;
    }



    /// <summary>
    /// Subclasses provide the effect text; GetDescription calls this with the player and the
    /// effective level.
    /// </summary>
    protected abstract string DescribeSpellSpecifics(Entity e, int spellLevel);

    /// <summary>
    /// Uses the same per-level mana cost as casting, before any Quicken discount.
    /// </summary>
    public string GetManaCostTranslation(int spellLevel)
    {
        return LanguageManager.Instance.GetTextValue(I18N_MANA_COST_PREFIX)
            + this.GetManaCost(spellLevel) + " " + LanguageManager.Instance.GetTextValue(I18N_MANA);
    }

    public virtual bool HasAIGuideLines()
    {
        return false;
    }

    public virtual bool HasAIUsageRaiting()
    {
        return false;
    }

    /// <summary>
    /// Default for spells with no AI behaviour: it logs an error, asks for no cooldown and casts
    /// nothing. Subclasses usable by NPCs override it.
    /// </summary>
    public virtual bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
        Debug.LogError("Spell not mapped for ai behaviur");
        avoidCastingForNTicks = 0;
        return false;

    }
    /// <summary>
    /// Returns -1 as a "no rating" value after logging; overriding spells supply a real rating.
    /// </summary>
    public virtual int GetAIUsageRaiting(NPC npc, int spellLevel)
    {
        Debug.LogError("Spell " + this.id + " has no usage rating");
        return -1;
    }


}

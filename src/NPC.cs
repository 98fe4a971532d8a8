/*
 * Runs a non-player creature that is built from an NPCTemplate, either freshly through
 * BuildFromBaseEntity or restored from a save through FillFromJson; both paths first go through
 * SetUpFromBaseEntity. On each turn TakeAction lets the base entity act and hands control to the
 * template's AI strategy only when the base returns zero or less. After each action,
 * AfterActionTick cools down talents and decays the player's friendly-fire tally. Speed, physical
 * damage, crits and XP are scaled by difficulty, challenge-dungeon settings and an optional
 * champion template, and MakeChampion must run after the entity is built. On death, ProcessDeath
 * rolls loot onto the NPC's tile, then frees the tile and fires any on-death talent effect;
 * merchants restock through ReNewStock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class NPC : Entity, IJsonSerializable<JsonEntity>
{
    [HideInInspector]
    public static readonly String I18N_DESCRIBE_NPC = "describe.entity.";
    private static readonly String I18N_DESCRIBE_NPC_NOT_EXPERIENCED =
        "describe.npc.not.experienced";

    private static readonly String I18N_DESCRIBE_NPC_SOMEWHAT_EXPERIENCED =
        "describe.npc.experienced";

    private static readonly String I18N_DESCRIBE_NPC_VERY_EXPERIENCED = "describe.npc.very.experienced";
    private static readonly String I18N_DESCRIBE_NPC_IS_CHAMPION_PREFIX = "describe.npc.is.champion.prefix";
    private static readonly String I18N_DESCRIBE_NPC_IS_CHAMPION_SUFIX = "describe.npc.is.champion.sufix";

    /// <summary>
    /// Level gap used by Describe: an actor more than this many levels above or below the NPC gets
    /// the "not" or "very experienced" wording, and anything inside the gap gets the middle
    /// wording.
    /// </summary>
    private static readonly int COMPARISON_EXP_LVL_THRESHOLD = 2;

    /// <summary>
    /// While set, Update keeps forcing specificMusicOnEngage to play, provided the template gave a
    /// mood.
    /// </summary>
    public bool engage;
    private MusicMood specificMusicOnEngage;
    private AIStartegy aiStrategy;
    private bool isEditorTemplate;
    private NPCTemplate npcTemplate;
    public Entity currentTarget;
    /// <summary>
    /// Null for ordinary NPCs; IsChampion tests this field, and it scales speed, damage, XP and
    /// loot.
    /// </summary>
    private ChampionTemplate championTemplate;
    private Tile _lastStealthedTile;
    /// <summary>
    /// Resolved lazily from the stored coordinates, so a save can restore only the X/Y pair and the
    /// Tile object is fetched from the current level on first read.
    /// </summary>
    public Tile lastStealthedTile
    {
        get
        {
            // A value of -1 in either coordinate means no tile is remembered, so the getter
            // returns null.
            if (_lastStealthedTile == null && lastStealthedTileX >= 0 && lastStealthedTileY >= 0)
            {
                _lastStealthedTile = GameManager.instance.GetCurrentLevel().tiles[lastStealthedTileX][
                    lastStealthedTileY];
            }

            return _lastStealthedTile;
        }
        set
        {
            // Clearing writes -1 to both coordinates so that the lazy getter cannot bring the old
            // tile back.
            if (value == null)
            {
                _lastStealthedTile = null;
                lastStealthedTileX = -1;
                lastStealthedTileY = -1;
            }
            else
            {
                _lastStealthedTile = value;
                lastStealthedTileX = value.x;
                lastStealthedTileY = value.y;
            }
        }
    }
    /// <summary>
    /// Coordinate backing for lastStealthedTile; -1 is the "none" sentinel, and GetJson and
    /// FillFromJson carry it through saves.
    /// </summary>
    protected int lastStealthedTileX = -1;
    protected int lastStealthedTileY = -1;

    private Action<Entity> OnApperanceAction;
    private Action<Entity> OnDestroyAction;
    public List<Tile> path;

    /// <summary>
    /// Damage the player has dealt to this NPC while it was not hostile; ReduceHitPoints raises it
    /// and AfterActionTick lowers it by 1 per action.
    /// </summary>
    private int friendlyDamageAcomulatedByPlayer;
    /// <summary>
    /// Makes the template's OnPlayerFirstViewAction fire at most once per NPC.
    /// </summary>
    private bool alreadyViewedPlayer;

    protected override void Start()
    {
        base.Start();
        // The appearance callback comes from the template in SetUpFromBaseEntity, so it only fires
        // if setup ran before Unity calls Start.
        if (OnApperanceAction != null)
        {
            OnApperanceAction(this);
        }
    }

    public bool IsTemplate(NPCTemplate.Id npcTemplateId)
    {
        return npcTemplate.npcTemplateId == npcTemplateId;
    }

    public NPCTemplate GetTemplate()
    {
        return npcTemplate;
    }

    public override bool HasUniqueName()
    {
        return npcTemplate.hasUniqueName;
    }

    public bool IsPathObstructionObject()
    {
        // Matches only three template ids; any other template, even one with Object tier, does not
        // count as a path obstruction.
        return GetTemplate().npcTemplateId == NPCTemplate.Id.VineWall ||
               GetTemplate().npcTemplateId == NPCTemplate.Id.Barricade ||
               GetTemplate().npcTemplateId == NPCTemplate.Id.SummonedVineWall;
    }

    public override bool AttemptMove(Tile target, ActionType movementType)
    {
        return AttemptMove(target, movementType, false);
    }

    public override bool AttemptMove(Tile target, ActionType movementType, bool doNotEnqueueMovementResult)
    {
        // On a successful move the GameObject is reparented under the destination tile, which
        // keeps the NPC in the hierarchy of the tile it occupies; a failed move leaves the parent
        // unchanged.
        bool moved = base.AttemptMove(target, movementType, doNotEnqueueMovementResult);
        if (moved)
        {
            transform.SetParent(target.transform);
        }

        return moved;
    }

    public override void InformSomethingHitEntity(Entity perpetrator)
    {
        // Whoever hit the NPC is added to its view even if unseen, so the AI can react to an
        // attacker it has not spotted.
        base.InformSomethingHitEntity(perpetrator);

        if (perpetrator != null)
        {
            if (!entitiesInView.Contains(perpetrator))
            {
                AddEntityInView(perpetrator);
            }
        }
    }

    public override void TickEntitySensedLossChance()
    {
        // The base call may drop sensed entities; the check below then drops a target that is
        // invisible and no longer sensed.
        base.TickEntitySensedLossChance();
        // check if player is stealthed
        if (currentTarget != null && currentTarget.IsInvisible())
        {
            // and if the npc is pretending that it still sees him on last sense
            if (!sensedEntityIds.Contains(currentTarget.GetUniqueId()))
            {
                // drop the target
                currentTarget = null;
            }
        }
    }

    public bool HasFriendlyPhrases()
    {
        // Only null counts as "no phrases"; a non-null empty array passes this check, and
        // Random.Range(0, 0) in CallOutFriendlyPhrase would then index an empty array.
        return !(npcTemplate.i18nTalkPhrases == null);
    }

    public void CallOutFriendlyPhrase()
    {
        if (HasFriendlyPhrases())
        {
            String phrase = LanguageManager.Instance.GetTextValue(
                npcTemplate.i18nTalkPhrases[UnityEngine.Random.Range(0, npcTemplate.i18nTalkPhrases.Length)]);
            // The [CHAR_NAME] placeholder in a localized phrase is replaced by the current
            // player's name.
            if (phrase.Contains("[CHAR_NAME]"))
            {
                phrase = phrase.Replace("[CHAR_NAME]", GameManager.instance.player.entityName);
            }

            uiDynamicWorldTextGroup.GenericInformValue(phrase, Color.white, 0.3f);
        }
    }

    /** Accounts for friendly fire. Makes npcs your enemy if you hit too much */
    public override bool ReduceHitPoints(Entity perpetrator, DamageType damageType, int damageAmount,
        int blockedDamage,
        bool wasCriticalHit, bool flashEntity, bool informDamage, WeaponType.DamageType physicalDamageType)
    {
        // Friendly fire is counted only for player damage above zero to a non-summoned NPC that is
        // not already hostile to the player.
        if (!IsEnemy(perpetrator) && summonerUniqueId < 0 && damageAmount > 0 &&
            perpetrator != null && perpetrator is Player && perpetrator.entitiesInView != null)
        {
            friendlyDamageAcomulatedByPlayer += damageAmount;
            // The player turns hostile once the tally exceeds 10% of max HP; for example, with 50
            // max HP the 6th point of accumulated damage trips it. Every entity in the player's
            // view then becomes hostile, except the player's own summons.
            if (perpetrator is Player && friendlyDamageAcomulatedByPlayer >
                0.1f * maxHitPoints)
            {
                foreach (Entity e in perpetrator.entitiesInView)
                {
                    if (!e.IsSummon() || e.GetSummonerId() != perpetrator.GetUniqueId())
                    {
                        e.SetAsEnemy(perpetrator);
                    }
                }
            }
        }

        // The friendly-fire bookkeeping runs before the damage is applied, so even a killing blow
        // can flip bystanders.
        return base.ReduceHitPoints(perpetrator, damageType, damageAmount,
            blockedDamage, wasCriticalHit, flashEntity, informDamage, physicalDamageType);
    }

    public override bool AfterActionTick()
    {
        bool res = base.AfterActionTick();
        // The talent cooldowns are kept in the AI strategy instance, so they advance once per
        // completed action.
        aiStrategy.TickTalentsCooldows(this);
        // Decays the friendly-fire tally by one per action and floors it at zero, so light
        // accidental hits spread over time never reach the threshold.
        friendlyDamageAcomulatedByPlayer = Mathf.Max(0, friendlyDamageAcomulatedByPlayer - 1);
        return res;
    }


    public override int TakeAction()
    {
        // A positive base result means the base entity already acted (for example, queued
        // movement); otherwise the AI strategy picks the action and its return value is passed
        // through.
        int res = base.TakeAction();
        if (res <= 0)
        {
            return aiStrategy.TakeAction(this);
        }
        else
        {
            return res;
        }
    }

    public override float GetRangedPassThroughRate()
    {
        return GetTemplate().GetRangedPassThroughRate();
    }

    public override void Update()
    {
        base.Update();
        // Re-issued every frame while engaged, so if other music replaces the mood it fades back
        // in.
        if (specificMusicOnEngage != null && engage &&
            !GameManager.instance.audioManager.IsPlayingThisMood(specificMusicOnEngage))
        {
            GameManager.instance.audioManager.FadeAndPlay(specificMusicOnEngage);
        }

        // Fires once, the first frame the player appears in entitiesInView, and only if the
        // template defines the callback.
        if (npcTemplate.OnPlayerFirstViewAction != null && !alreadyViewedPlayer &&
            entitiesInView.Contains(GameManager.instance.player))
        {
            alreadyViewedPlayer = true;
            npcTemplate.OnPlayerFirstViewAction(this);
        }

        // npcs left with negative hit points that did not die are forced to die
        if (hitPoints < 0)
        {
            Debug.LogWarning("for some reason " + entityName + " did not died. Forcing destruction!");
            ProcessDeath(null);
        }
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are removed when the DEBUG symbol
    /// is not defined.
    /// </summary>
    [Conditional("DEBUG")]
    public static void DebugMode(NPC e)
    {
        e.GetComponent<Renderer>().enabled = true;
    }

    /// <summary>
    /// Shared setup for fresh builds and save loading; it resets level to 1 and the friendly-fire
    /// tally to 0, so callers that restore saved values must apply them afterwards.
    /// </summary>
    protected void SetUpFromBaseEntity(NPCTemplate npcTemplate)
    {
        this.npcTemplate = npcTemplate;
        race = npcTemplate.ccd.race;
        // Each NPC gets its own strategy instance, so per-NPC state such as talent cooldowns is
        // not shared through the template.
        aiStrategy = npcTemplate.aiStrategy.Instatiate();
        size = npcTemplate.GetEntitySize();
        entityName = npcTemplate.ccd.name;
        level = 1;
        friendlyDamageAcomulatedByPlayer = 0;
        entityClass = npcTemplate.ccd.characterClass;
        entityType = npcTemplate.entityType;
        entityTier = npcTemplate.entityTier;
        spriteResourceLocation = npcTemplate.entitySpriteresourceLocation;
        // The body is attached here, and the steps below (the Spawn rescale) and FillFromJson's
        // bodyHandler calls depend on it already existing.
        GameManager.instance.bodyManager.AttachBody(this, npcTemplate);
        getsHitSounds = npcTemplate.getsHitSounds;
        // intrinsicSpells and intrinsicSpellsLevels are parallel arrays: entry i of the second
        // gives the level of spell i.
        for (int i = 0; i < npcTemplate.intrinsicSpells.Length; i++)
        {
            AddSpell(npcTemplate.intrinsicSpells[i].GetId(), npcTemplate.intrinsicSpellsLevels[i]);
        }

        if (entityClass.Equals(EntityClass.Spawn))
        {
            bodyHandler.ChangeScale(0.65f);
        }

        specificMusicOnEngage = npcTemplate.mood;

        OnDestroyAction = npcTemplate.OnDestroyAction;
        OnApperanceAction = npcTemplate.OnAppearAction;

        // Template factions are merged into the existing set, so factions added earlier are kept.
        factions.UnionWith(npcTemplate.factions);
    }


    public void MakeChampion(LevelMetaInfo levelInfo)
    {
        List<ChampionTemplate.Base> posibleBases =
            ChampionTemplate.FilterBaseAcordingToEntityLevel(levelInfo, npcTemplate.championTemplateOptionsBase);
        // Picks one champion base at random from those allowed for this level; Random.Range with
        // ints excludes the upper bound, so every index is valid.
        ChampionTemplate.Base rndBase = posibleBases[UnityEngine.Random.Range(0, posibleBases.Count)];
        championTemplate = ChampionTemplate.BuildFromBase(rndBase);
        championTemplate.AttributesAndBaseStatsTo(this);
        // Editor mode has no player whose difficulty could be read, so Normal is used there.
        Difficulty diff = GameManager.instance.inEditorMode
            ? Difficulty.ById(Difficulty.Id.Normal)
            : GameManager.instance.player.GetDifficulty();
        int extraTalentsAmount = diff.GetChampionAdditionalTalentsAndSpells();
        // Bonus talents depend on the level's minimum enemy level: at 7 or less there are none,
        // and from 8 to 12 there is one fewer than the difficulty grants.
        if (levelInfo.enemiesLvlRange.from <=
            7) // level 7 becomes easier from level 5 because the player is not that powerfull yet.
        {
            extraTalentsAmount = 0;
        }
        else if (levelInfo.enemiesLvlRange.from <= 12)
        {
            extraTalentsAmount -= 1;
        }

        // Talents and spells are drawn from one combined pool: an index below the remaining talent
        // count picks a talent, and a higher index picks a spell after subtracting that count.
        int posibleTalentsAmount =
            npcTemplate.championPosibleTalents.Length + npcTemplate.championPosibleIntrinsicSpells.Length;
        List<Talent> posibleTalents = new List<Talent>(npcTemplate.championPosibleTalents);
        List<SpellTemplate> posibleSpells = new List<SpellTemplate>(npcTemplate.championPosibleIntrinsicSpells);
        List<int> posibleSpellsLevels = new List<int>(npcTemplate.championIntrinsicSpellsLevels);
        int choosen = -1;
        try
        {
            // The pool shrinks by one on every pass, so the loop ends when the pool is empty even
            // if granted picks remain.
            while (extraTalentsAmount-- > 0 && posibleTalentsAmount > 0)
            {
                // For example, with 3 talents and 2 spells left the pool size is 5; a roll of 4 is
                // at least 3, so it becomes spell index 1.
                choosen = UnityEngine.Random.Range(0, posibleTalentsAmount);
                if (choosen < posibleTalents.Count)
                {
                    if (!HasAbility(posibleTalents[choosen]))
                    {
                        AddAbility(posibleTalents[choosen]);
                    }
                    else
                    {
                        // A talent the NPC already has does not use up a pick; the count is
                        // restored, but the option is still removed so it cannot be drawn again.
                        extraTalentsAmount++;
                    }

                    posibleTalents.RemoveAt(choosen);
                }
                else
                {
                    choosen -= posibleTalents.Count;
                    if (!KnowsSpell(posibleSpells[choosen].GetId()))
                    {
                        AddSpell(posibleSpells[choosen].GetId(),
                            posibleSpellsLevels[choosen] + diff.GetChampionSpellLevelsInc(level));
                    }
                    else
                    {
                        extraTalentsAmount++;
                    }

                    posibleSpells.RemoveAt(choosen);
                    posibleSpellsLevels.RemoveAt(choosen);
                }

                posibleTalentsAmount--;
            }
        }
        catch (Exception e)
        {
            // Any failure while drawing is logged together with the last index, and the champion
            // setup continues with whatever was added.
            Debug.LogError("choosen was: " + choosen + "\n\n" + e);
        }

        // HP is refilled so that the champion's raised max HP applies in full.
        hitPoints = maxHitPoints;
        bodyHandler.SetAsChampion();
    }

    public bool IsChampion()
    {
        return !(championTemplate == null);
    }

    public override int GetSpeed()
    {
        // The challenge-dungeon speed setting adds to a base multiplier of 1; with no challenge
        // increase the modifier is just the difficulty's speed modifier.
        float modifier = DungeonMetaInfoCreator.GetPlayerChallengeDungeonDiffIncreaseAmount(
                             DungeonMetaInfoCreator.ChallengeDungeonDiffIncrease.ENEMY_SPEED) *
                         DungeonMetaInfoCreator.ENEMY_SPEED_MULT_MOD + 1;
        Difficulty diff = GameManager.instance.player.GetDifficulty();
        modifier *= diff.GetSpeedModifier();
        if (IsChampion())
        {
            // Champions pass their speedMod into the speed formula, and everyone else passes 1;
            // the result is rounded to an int.
            return Mathf.RoundToInt(Formulas.GetSpeed(this, championTemplate.speedMod) * modifier);
        }

        return Mathf.RoundToInt(Formulas.GetSpeed(this, 1f) * modifier);
    }

    protected override float GetDamageModifierByIncomingDamageType(WeaponType.DamageType damageType)
    {
        // Without a template the base entity's resistance rules apply.
        if (npcTemplate != null)
        {
            return npcTemplate.GetDamageModifierByIncomingDamageType(damageType);
        }
        else
        {
            return base.GetDamageModifierByIncomingDamageType(damageType);
        }
    }

    public override int DamageTargetPhysicaly(Entity target, float damageMod, float critChanceModifier, Weapon weapon,
        out bool wasCriticalHit)
    {
        float modifier = 1f;
        // Levels above the template's first appearance level add damage in steps: for example,
        // level 9 with minLevel 5 and 2 levels per upgrade gives 4 / 2 = 2 upgrades, or 1 + 2 ×
        // damageIncreasePerUpgrade.
        int levelIncrease = (level - npcTemplate.dungeonLevelsAppearance.minLevel);
        // Boss-tier NPCs do not get the level step scaling.
        if (levelIncrease > 0 && entityTier.id != EntityTier.Id.Boss)
        {
            int upgrades = levelIncrease / npcTemplate.levelsToUpgradeAfterAppearance;
            modifier += upgrades *
                        npcTemplate.damageIncreasePerUpgrade;
        }

        if (IsChampion())
        {
            // The champion damage multiplier is applied additively: a damageMod of 1.5 adds 0.5 to
            // the modifier rather than multiplying it.
            modifier += championTemplate.damageMod - 1;
        }

        modifier += DungeonMetaInfoCreator.GetPlayerChallengeDungeonDiffIncreaseAmount(
                        DungeonMetaInfoCreator.ChallengeDungeonDiffIncrease.STRONGER_ENEMIES) *
                    DungeonMetaInfoCreator.STRONGER_ENEMIES_DMG_MULT_MOD;

        // The combined modifier scales the caller's damageMod before the base damage calculation.
        return base.DamageTargetPhysicaly(target, damageMod * modifier, critChanceModifier, weapon, out wasCriticalHit);
    }

    protected override void GiveXpToPerpetrator(Entity perpetrator, int xpAmount)
    {
        // A template-specific XP value replaces the computed amount outright, and the champion
        // multiplier then applies on top of it.
        if (npcTemplate.HasSpecificXP())
        {
            xpAmount = npcTemplate.specificXP;
        }

        if (IsChampion())
        {
            // Rounded up, so for example 10 XP × 1.25 gives 13.
            xpAmount = Mathf.CeilToInt(xpAmount * championTemplate.xpMod);
        }

        base.GiveXpToPerpetrator(perpetrator, xpAmount);
    }

    public void BuildFromBaseEntity(NPCTemplate npcTemplate, int NPCLevel)
    {
        SetUpFromBaseEntity(npcTemplate);
        // The attributes must be in place before mana, because GetInitialMana reads
        // fixedAttributes.
        fixedAttributes = Attributes.PoolAttributes(npcTemplate.ccd.GetInitialAttributes());

        maxArcaneThreads = npcTemplate.ccd.GetMaxArcaneThreadStrength();
        arcaneThreadsCohesionRecoverRate = npcTemplate.ccd.GetArcaneThreadStrengthRecoverRate();
        arcaneThreads = maxArcaneThreads;

        // Challenge-dungeon health adds a flat amount to the template HP, truncated to int, before
        // current HP is filled.
        maxHitPoints = npcTemplate.ccd.GetInitialHp() +
                       (int) (DungeonMetaInfoCreator.GetPlayerChallengeDungeonDiffIncreaseAmount(
                                  DungeonMetaInfoCreator.ChallengeDungeonDiffIncrease.HEALTHIER_ENEMIES) *
                              DungeonMetaInfoCreator.HEALTHIER_ENEMIES_HP_MOD_ADDITIVE);
        hitPoints = maxHitPoints;
        maxMana = npcTemplate.ccd.GetInitialMana(fixedAttributes);
        mana = maxMana;
        currentlyEquiped = npcTemplate.currentlyEquiped;
        currentlyEquiped.SetOwner(this);
        // A fresh id is drawn only on this build path; FillFromJson does not call this method.
        uniqueId = GameManager.instance.currentGameInfo.GetNewUniqueId();
        AddAbilities(npcTemplate.intrinsicTalents);

        // level-up if needed
        if (level < NPCLevel)
        {
            long xpForLevel = GameManager.instance.xpManager.GetXPForLevel(NPCLevel);
            IncreaseXP(xpForLevel);
            LevelUps();
        }

        if (knownSpells != null && knownSpells.Count > 0)
        {
            // Runs after leveling because the upgrade count depends on the final level; every
            // known spell gets the same number of upgrade passes.
            for (int i = 0; i < knownSpells.Count; i++)
            {
                int upgradesToSpell = GetTemplate().GetSpellUpgrades(level);
                while (upgradesToSpell-- > 0)
                {
                    UpgrateOrAddSpell(knownSpells[i].GetTemplate().GetId());
                }
            }
        }

        if (npcTemplate.IsMerchant())
        {
            ReNewStock(); // has to be here because of items being added to entity
        }
    }

    public void ReNewStock()
    {
        // Stock is fully replaced, and any items the entity carried before are removed first.
        RemoveAllItems();
        // The max bound is +1 because the int overload of Random.Range excludes its upper bound,
        // so both min and max counts are possible.
        int amountOfMerchandice =
            UnityEngine.Random.Range(npcTemplate.minMerchandicedItems, npcTemplate.maxMerchandicedItems + 1);
        // Tier II is checked first, so only one of the two ShoppingSpree multipliers applies even
        // when both are active.
        if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ShoppingSpreeII))
        {
            amountOfMerchandice =
                Mathf.RoundToInt(amountOfMerchandice *
                                 ((ShoppingSpree) SoulEnhancement.GetById(SoulEnhancement.Id.ShoppingSpreeII))
                                 .itemAmountMultiplier);
        }
        else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ShoppingSpreeI))
        {
            amountOfMerchandice =
                Mathf.RoundToInt(amountOfMerchandice *
                                 ((ShoppingSpree) SoulEnhancement.GetById(SoulEnhancement.Id.ShoppingSpreeI))
                                 .itemAmountMultiplier);
        }

        LevelMetaInfo levelInfo = LevelMetaInfo.GetById(GameManager.instance.GetCurrentLevel().levelId);
        // Gold scales with dungeon danger plus a flat 2500.
        gold = npcTemplate.merchandGoldPerDangerLevel * levelInfo.dungeonDangerLevel + 2500;
        // Item level follows either the current dungeon or a fixed template level, depending on
        // the template.
        int merchandiseLevel = npcTemplate.ItemsSellingAreTiedToDungeonLevel()
            ? levelInfo.dungeonItemLvl
            : npcTemplate.GetLevelOfItemsSelling();
        List<ItemType> limitedToItemTypes = npcTemplate.limitedToItemTypes;
        while (amountOfMerchandice-- > 0)
        {
            /*
             * liiting item rarity to fave enhance I is not enough, the number of items has to be increased to more reflect the normal levels, using two variables we
             * decrease the witdh of how far into the past or the future, the item level will jump. This will make items in fave ehnhane mode 1, more similar to items
             * generated with ennhance mode 3. The base rarity of items of level 3, in ehnhance mode 3 is given by the formula in ItemTemplate.CalculateGenerationRarity
             * that is however corrected by a new calculation where the uper and lower limit of the item level are manually set using the firsts to parameters of CreateNewItem()
             * the third parameter is distortionInWitdhOfRarityDistribution and it gives us for the final formula for calculation of rarity.
             */
            Item merchandice = GameManager.instance.ig.CreateNewItem(merchandiseLevel,
                levelInfo.dungeonDangerLevel + 1, 1.3f, limitedToItemTypes, 0f);
            // CreateNewItem may return null, and such rolls add nothing, so the final stock can be
            // smaller than the rolled count.
            if (merchandice != null)
            {
                AddItemToEntity(merchandice);
            }
        }
    }

    /// <summary>
    /// NPCs do not track hunger: consumption is ignored, food always reads 500, healthiness 1, and
    /// eating changes nothing.
    /// </summary>
    protected override void UpdateFoodLevel(int energyConsumption, float foodConsumptionModifier)
    {
    }

    public override float GetCurrentFoodLevel()
    {
        return 500;
    }

    public override float GetCurrentHealthinessAmount()
    {
        return 1f;
    }

    public override void ChangeFoodLevel(float foodNutricionalValue, bool noMessage)
    {
    }

    void OnMouseEnter()
    {
        EnableOutline();
    }

    void OnMouseExit()
    {
        DisableOutline();
    }

    public void EnableOutline()
    {
        // Outline calls depend on the body having an outline; without one they only log a warning.
        if (bodyHandler.outline != null)
        {
            bodyHandler.outline.EnableOutline();
        }
        else
        {
            Debug.LogWarning("Entity with name " + entityName + " has no outline asigned");
        }
    }

    public void DisableOutline()
    {
        if (bodyHandler.outline != null)
        {
            bodyHandler.outline.DisableOutline();
        }
        else
        {
            Debug.LogWarning("Entity with name " + entityName + " has no outline asigned");
        }
    }

    public void CreateAndAddAmmo(WeaponType weaponType)
    {
        // Adds exactly one unit of ammo for the given weapon type.
        Ammo ammoTemplate = GetAmmoType(weaponType);
        CreateAndAddAmmo(ammoTemplate, 1);
    }

    public Ammo GetAmmoType(WeaponType weaponType)
    {
        // A template-specific ammo takes priority over the weapon-type defaults.
        if (npcTemplate != null && npcTemplate.HasSpecificAmmo())
        {
            return npcTemplate.GetSpecificAmmo();
        }
        else if (weaponType.id == WeaponType.Id.BOW)
        {
            // Each default is a fresh copy from the item generator, so the caller may change its
            // stats and amount.
            return GameManager.instance.ig.CreateNewCopy(ItemRepository.ArrowsWood) as Ammo;
        }

        if (weaponType.id == WeaponType.Id.SLING)
        {
            return GameManager.instance.ig.CreateNewCopy(ItemRepository.ProjectilesStone) as Ammo;
        }

        if (weaponType.id == WeaponType.Id.CROSSBOW)
        {
            return GameManager.instance.ig.CreateNewCopy(ItemRepository.BoltsWood) as Ammo;
        }

        if (weaponType.id == WeaponType.Id.GUN)
        {
            return GameManager.instance.ig.CreateNewCopy(ItemRepository.BulletsSteel) as Ammo;
        }

        // Any weapon type without a mapping here throws, so a new ranged weapon type needs an
        // entry.
        throw new NotSupportedException("No ammo for weapon type " + weaponType.ToString() + " added to AI logic.");
    }


    public void CreateAndAddAmmo(Ammo ammoTemplate,
        int amount)
    {
        // The passed object itself is modified and added, so callers should pass a fresh copy, as
        // GetAmmoType returns.
        ammoTemplate.RandomizeStats(0);
        ammoTemplate.SetAmmoAmount(amount);
        AddItemToEntity(ammoTemplate);
        // items maps an item key to an inner int-keyed table; the first entry found is equipped
        // and the method returns, and the error below is logged only if the key is absent or its
        // table is empty.
        if (items.ContainsKey(ammoTemplate))
        {
            foreach (int i in items[ammoTemplate].Keys)
            {
                Equip(items[ammoTemplate][i]);
                return;
            }
        }

        Debug.LogError("Ammo adding failed");
    }

    /// <summary>
    /// Used to treat a tile as blocked by an ally: a locked door or any non-hostile entity counts.
    /// </summary>
    public bool ConsiderFriend(Tile t)
    {
        if (t.HasDoor() && t.door.doorState == Door.DoorState.Locked)
        {
            return true;
        }

        if (t.HasEntity() && !IsEnemy(t.entity))
        {
            return true;
        }

        return false;
    }

    public bool ConsiderFriendButIgnoreObjects(Tile t)
    {
        if (t.HasDoor() && t.door.doorState == Door.DoorState.Locked)
        {
            return true;
        }

        // Same as ConsiderFriend, except that non-hostile Object-tier entities do not count as
        // friends.
        if (t.HasEntity() && !IsEnemy(t.entity) && t.entity.entityTier.id != EntityTier.Id.Object)
        {
            return true;
        }

        return false;
    }

    protected override void TryToOpenDoor(Door door)
    {
        // Races that cannot open doors still spend the action and its energy below, so a failed
        // attempt costs a turn instead of looping.
        if (race.KnowsHowToOpenDoors())
        {
            door.OpenDoor(this);
        }

        ActionResult result = new ActionResult(this);
        result.source = ActionType.ChangeDoorState;
        result.energyUsed = ActionType.ChangeDoorState.baseEnergyCost;
        result.couldTakeAction = true;
        EnqueueResult(result);
        // Line of sight is refreshed because the door's state may have changed what is visible.
        UpdateLoS();
    }

    protected override void TryToCloseDoor(Door door)
    {
        // NPCs do not have reasons to close doors. Or, if they do, its an acceptable edge case
    }

    public override bool InteractFriendlyWithNPC(NPC npc)
    {
        // An NPC chasing a living target attacks an Object-tier NPC in its way instead of
        // interacting with it, and returns false.
        if (currentTarget != null && !currentTarget.IsDead() && npc.entityTier.id == EntityTier.Id.Object)
        {
            AutoAtack(npc);
            return false;
        }

        return base.InteractFriendlyWithNPC(npc);
    }

    public override float GetBasePhysicalCriticalModifier()
    {
        Difficulty diff = GameManager.instance.player.GetDifficulty();
        return diff.GetNPCCritModifier();
    }

    public override float GetBaseMagicalCriticalModifier()
    {
        Difficulty diff = GameManager.instance.player.GetDifficulty();
        return base.GetBaseMagicalCriticalModifier() * diff.GetNPCMagicalCritMultiplicativeModifier();
    }

    public override void ForceKill(Entity perpetrator = null, bool dropItems = false, bool shatter = true)
    {
        // Base kill logic runs first, then this class's death handling with the caller's drop and
        // shatter choices.
        base.ForceKill(perpetrator, dropItems, shatter);
        ProcessDeath(perpetrator, dropItems, shatter);
    }

    protected override void ProcessDeath(Entity perpetrator)
    {
        // The one-argument death path always drops items and shatters.
        ProcessDeath(perpetrator, true, true);
    }

    protected override void ProcessDeath(Entity perpetrator, bool dropItems, bool shatter)
    {
        base.ProcessDeath(perpetrator, dropItems, shatter);
        // Only the first passive talent that implements IActivateOnDeath is used; its effect is
        // captured now and invoked at the end, after the tile is cleared.
        IActivateOnDeath deathEffect =
            currentPasiveTalents.Find(x => x is IActivateOnDeath) as IActivateOnDeath;
        Action<Tile, int> effect = null;
        if (deathEffect != null)
        {
            effect = deathEffect.Activate(this);
        }

        float lootMulBonus = 1;
        // The player's loot multiplier applies to both the drop chance and the average drop count.
        if (GameManager.instance.player != null)
        {
            var mods = GameManager.instance.player.GetFixedModifiers(FixedModifierType.ChangeLootMultiplicative);
            lootMulBonus *= ModifiersUtils.GetValueToMultiply(this, mods);
        }

        float itemsDropChance = npcTemplate.itemsDropChance;
        // AnimalLoot raises the chance and the average amount for Animal-race NPCs only.
        if (race.id == Race.Id.Animal && GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.AnimalLoot))
        {
            itemsDropChance += ((AnimalLootEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.AnimalLoot))
                .avgLootChance;
        }

        itemsDropChance *= lootMulBonus;
        // Summons never drop loot.
        if (dropItems && !IsSummon())
        {
            // Champions skip the chance roll and always enter the loot path.
            if (UnityEngine.Random.value < itemsDropChance || IsChampion())
            {
                float avgAmountOfItemDrops = npcTemplate.avgAmountOfItemDrop;
                if (race.id == Race.Id.Animal &&
                    GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.AnimalLoot))
                {
                    avgAmountOfItemDrops += ((AnimalLootEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id
                        .AnimalLoot)).avgLootAmount;
                }

                avgAmountOfItemDrops *= lootMulBonus;
                LevelMetaInfo levelInfo =
                    LevelMetaInfo.GetById(GameManager.instance.GetCurrentLevel().levelId);
                int itemLevel =
                    levelInfo.dungeonItemLvl;
                float minRarity = 0;
                // destroyed objects of old buildings should have reduced item drops. Stuff may have fallen.
                int templateItemLevel;
                // Object-tier NPCs use two thirds of the dungeon item level, and others use their
                // template's first appearance level; the two are averaged with the drop level
                // later.
                if (entityTier.id == EntityTier.Id.Object)
                {
                    templateItemLevel = Mathf.RoundToInt(levelInfo.dungeonItemLvl * 0.66f);
                }
                else
                {
                    // npc level options still depend on the original dungeon level
                    templateItemLevel = GetTemplate().dungeonLevelsAppearance.minLevel;
                }

                float rarityReductionDueToTemplateItem = 1f;
                // add item thats attached to the npc. key of item is used only to manipulate loot drops from templates
                int keyOfItemDrop = GetTemplate().specificDropItemTemplateId;
                // A value of -1 or lower means the template has no dedicated drop.
                if (keyOfItemDrop > -1)
                {
                    Item itemTemplate =
                        GameManager.instance.ig.CreateNewItemFromTemplate(
                            ItemRepository.GetTemplateById(keyOfItemDrop),
                            levelInfo.dungeonDangerLevel);
                    // check if the template was not picked-up by the player yet (using it)
                    bool usable = true;
                    // A unique item drops only while it is still in the generator's pool for its
                    // type; once dropped it is cleared from the pools, so it cannot repeat.
                    if (itemTemplate.IsUnique())
                    {
                        if (!GameManager.instance.ig.availableUniqueItemsForGeneration
                                .ContainsKey(
                                    itemTemplate.itemType)
                            || !GameManager.instance.ig.availableUniqueItemsForGeneration[itemTemplate.itemType]
                                .Contains(
                                    itemTemplate))
                        {
                            usable = false;
                        }
                    }

                    if (usable && itemTemplate != null)
                    {
                        tile.AddItem(itemTemplate);
                        // A guaranteed template drop lowers this factor to 0.2 for the random
                        // drops that follow.
                        rarityReductionDueToTemplateItem = 0.2f;
                        if (itemTemplate.IsUnique())
                        {
                            GameManager.instance.ig.ClearLegendaryFromPools(itemTemplate);
                        }
                    }
                }

                if (IsChampion())
                {
                    // Champion rewardsMod and then at most one ChampionLoot tier (II before I)
                    // scale the average count.
                    avgAmountOfItemDrops *= championTemplate.rewardsMod;
                    if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ChampionLootII))
                    {
                        avgAmountOfItemDrops *=
                            ((ChampionLootEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.ChampionLootII))
                            .avgChampionLootIncMultiplier;
                    }
                    else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ChampionLootI))
                    {
                        avgAmountOfItemDrops *=
                            ((ChampionLootEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.ChampionLootI))
                            .avgChampionLootIncMultiplier;
                    }

                    itemLevel += ChampionTemplate.INC_ITEM_DROP_LEVEL;
                    // Despite the name, this value is the lower clamp on the number of items
                    // dropped, so a champion drops at least one item (unless the average is zero).
                    minRarity = 1f;
                    // at least one of the items will drop with rarity no lower than 1.
                    rarityReductionDueToTemplateItem *= 30;
                }

                // Quest bosses give limited items!
                float rarityReductionDueToBossLimitedReward = 1f;
                if (entityTier.id == EntityTier.Id.Boss)
                {
                    // Bosses multiply the factor by 400, and the first boss killed in a game adds
                    // an extra 200× factor for a single item.
                    rarityReductionDueToTemplateItem *= 400f;
                    if (GameManager.instance.currentGameInfo.numBossesKilled <= 0)
                    {
                        rarityReductionDueToBossLimitedReward = 200;
                    }

                    GameManager.instance.currentGameInfo.numBossesKilled++;

                    // a boss always drops this rune to unlock the exit of the dungeon
                    Item bossRewardRune = GameManager.instance.ig.CreateNewItemFromTemplate(ItemRepository.AncientRuneOfPower, levelInfo.dungeonDangerLevel);
                    if(bossRewardRune != null){
                      tile.AddItem(bossRewardRune);
                    }
                }

                // Averages the drop level and the template level: for example, a dungeon item
                // level of 12 on an Object gives round(7.92) = 8, then (12 + 8) / 2 = 10.
                itemLevel = Mathf.RoundToInt((itemLevel + templateItemLevel) / 2f);
                // Only one LootQuality tier applies, and II is checked first.
                if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.LootQualityII))
                {
                    itemLevel += ((LootQualityEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.LootQualityII))
                        .lootLevelIncrease;
                }
                else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.LootQualityI))
                {
                    itemLevel += ((LootQualityEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.LootQualityI))
                        .lootLevelIncrease;
                }

                if (avgAmountOfItemDrops > 0)
                {
                    // The count is drawn from a normal distribution with sd 1 and clamped to
                    // [minRarity, 2 × average]: for example, an average of 2 and a sample of 2.6
                    // gives 3, and the cap is 4.
                    int itemsDropped = Mathf.RoundToInt(Mathf.Clamp(
                        RandomFromDistribution.RandomNormalDistribution(avgAmountOfItemDrops, 1),
                        minRarity, avgAmountOfItemDrops * 2));
                    while (itemsDropped-- > 0)
                    {
                        /*
                         * A note about rarity: 1 is default randomly distributed rarty. But depending on the original level of the NPC and the 
                         * level the player is at the moment, this changes. If the NPC is a level 4 NPC and the player is in level 5, we are going to see
                         * more rare items, so the ratity will decrease from 1 to 0.9 for example, the opposite can happen as well, more common items.
                         * 
                         * Same arrangements made for champions, where rarity is set to 1 or higher than that only, meaning, a BARE MINIMUM of rare or above items.
                         */
                        Item droppedItem =
                            GameManager.instance.ig.CreateNewItem(itemLevel,
                                levelInfo.dungeonDangerLevel, 1,
                                rarityReductionDueToTemplateItem * rarityReductionDueToBossLimitedReward);
                        // The first-boss bonus is reset after the first item, so only one item
                        // gets the extra factor.
                        if (rarityReductionDueToBossLimitedReward > 1)
                        {
                            rarityReductionDueToBossLimitedReward =
                                1; // from here on, drop rates will be back to normal.
                        }

                        if (droppedItem != null)
                        {
                            tile.AddItem(droppedItem);
                        }
                    }
                }
            }
        }

        // The tile is freed only after all drops are placed on it, and the on-death effect then
        // runs with that tile and the NPC's level.
        tile.RemoveEntity();
        if (effect != null)
        {
            effect(tile, level);
        }
    }

    public override String Describe(Entity actor)
    {
        String result = LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_NPC + entityName);
        // A missing description only logs an error; the experience lines are still appended.
        if (result == null || result.Length == 0)
        {
            Debug.LogError(" No description for entity " + entityName + " found. Please report this issue. Thanks!");
        }

        // add how experienced it is
        if (entityTier != EntityTier.Object)
        {
            result += "\n";
            // Example with a threshold of 2 and an NPC at level 5: an actor at level 8 or higher
            // sees "not experienced", at level 2 or lower sees "very experienced", and at levels 3
            // to 7 sees the middle text.
            if (actor.level > level + COMPARISON_EXP_LVL_THRESHOLD)
            {
                result += LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_NPC_NOT_EXPERIENCED);
            }
            else if (actor.level < level - COMPARISON_EXP_LVL_THRESHOLD)
            {
                result += LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_NPC_VERY_EXPERIENCED);
            }
            else
            {
                result += LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_NPC_SOMEWHAT_EXPERIENCED);
            }

            // The champion line wraps the translated name between a localized prefix and suffix.
            if (IsChampion())
            {
                result += "\n" + LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_NPC_IS_CHAMPION_PREFIX);
                result += GetTranslatedName();
                result += LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_NPC_IS_CHAMPION_SUFIX);
            }
        }

        return result;
    }

    public JsonEntity GetJson()
    {
        // The save object is a JsonEnemy even though the method returns JsonEntity; FillFromJson
        // casts back to JsonEnemy.
        JsonEnemy json = new JsonEnemy();
        FillJson(json);
        json.npcTemplateId = npcTemplate.npcTemplateId;
        json.isEditorTemplate = isEditorTemplate;
        json.summonerSpellPowerInfluence = summonerSpellPowerInfluence;
        json.summonerUniqueId = summonerUniqueId;
        json.summonsDieOnSummmonerDeath = isRealSummon;
        json.friendlyDamageAcomulatedByPlayer = friendlyDamageAcomulatedByPlayer;
        // Reading the property may resolve the tile from the stored coordinates; when there is no
        // tile, -1 coordinates and a false flag are written.
        if (lastStealthedTile != null)
        {
            json.hasLastStealthedTile = true;
            json.lastStealthedTileX = lastStealthedTile.x;
            json.lastStealthedTileY = lastStealthedTile.y;
        }
        else
        {
            json.hasLastStealthedTile = false;
            json.lastStealthedTileX = -1;
            json.lastStealthedTileY = -1;
        }

        // The champion template is stored as an object, and a null value means "not a champion"
        // after loading.
        json.championTemplate = championTemplate;
        return json;
    }

    public override void FillFromJson(JsonEntity json)
    {
        JsonEnemy jsonNpc = json as JsonEnemy;

        // Template setup must come before the base fill, because it resets level, name and other
        // fields that the saved data then overwrites, and it attaches the body used below.
        SetUpFromBaseEntity(NPCTemplate.GetNPCTemplateById(jsonNpc.npcTemplateId));

        base.FillFromJson(jsonNpc);
        // Restored after setup, which had zeroed it.
        friendlyDamageAcomulatedByPlayer = jsonNpc.friendlyDamageAcomulatedByPlayer;
        // A fresh equipment container replaces the one that setup left unset, and it is owned by
        // this NPC before being filled from the save.
        currentlyEquiped = new CurrentlyEquiped();
        currentlyEquiped.SetOwner(this);
        currentlyEquiped.FillFromJson(jsonNpc.currentlyEquiped);
        bodyHandler.FillFromJson(json.jsonBodyRenderer);
        isEditorTemplate = jsonNpc.isEditorTemplate;
        summonerSpellPowerInfluence = jsonNpc.summonerSpellPowerInfluence;
        summonerUniqueId = jsonNpc.summonerUniqueId;
        isRealSummon = jsonNpc.summonsDieOnSummmonerDeath;
        // Summons that are not objects get the summon look; the argument is true when the NPC is
        // not in the Player faction.
        if (IsSummon() && entityTier.id != EntityTier.Id.Object)
        {
            bodyHandler.SetAsSummon(!factions.Contains(EntityFaction.Player));
        }

        // Only the coordinates are restored; the lastStealthedTile getter later resolves the tile
        // from them on the current level.
        if (jsonNpc.hasLastStealthedTile)
        {
            lastStealthedTileX = jsonNpc.lastStealthedTileX;
            lastStealthedTileY = jsonNpc.lastStealthedTileY;
        }

        championTemplate = jsonNpc.championTemplate;
        // A restored champion gets the champion look again, but its stats come from the saved
        // entity data, not from reapplying the template.
        if (IsChampion())
        {
            bodyHandler.SetAsChampion();
        }
    }

    public static NPC InstatiateNew()
    {
        // Only clones the entity prefab; the caller must then call BuildFromBaseEntity or
        // FillFromJson to make it usable.
        GameObject spawn = Instantiate(GameManager.instance.eg.entityPrefab);
        NPC entity = spawn.GetComponent<NPC>();
        return entity;
    }

    public void SetIsEditorTemplate()
    {
        isEditorTemplate = true;
    }

    public override void DoBeforeDestroy()
    {
        // Runs the template's destroy callback captured during setup, if one was set.
        if (OnDestroyAction != null)
        {
            OnDestroyAction(this);
        }
    }

    public bool IsMerchant()
    {
        return npcTemplate.IsMerchant();
    }

    public float SellMargin()
    {
        // ShoppingDiscounts tier II is checked before tier I, so at most one discount multiplier
        // scales the template's sell margin.
        if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ShoppingDiscountsII))
        {
            return npcTemplate.sellMargin *
                   ((ShoppingDiscountsEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.ShoppingDiscountsII))
                   .discountMultiplier;
        }
        else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ShoppingDiscountsI))
        {
            return npcTemplate.sellMargin *
                   ((ShoppingDiscountsEnhancement) SoulEnhancement.GetById(SoulEnhancement.Id.ShoppingDiscountsI))
                   .discountMultiplier;
        }

        return npcTemplate.sellMargin;
    }

    public float BuyMargin()
    {
        // Buy margin comes straight from the template, and no enhancement changes it.
        return npcTemplate.buyMargin;
    }
}

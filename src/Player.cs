/*
 * Runs the player-controlled character on top of the shared Entity behaviour. It builds the
 * character from character-creation data or from a saved JsonPlayer, turns input-driven actions
 * into ActionResults queued for the scheduler, and writes itself back to JSON with its quests and
 * action-bar layout. TakeAction is the per-turn hub: it advances a mouse or auto-explore walk
 * path, lets the input handler queue new results, then dequeues one result, starting target
 * selection when it is a NeedsTargetActionResult and repeating a stored continuous action while
 * nothing interrupts it. Targeted actions run in two phases: the first call queues a
 * NeedsTargetActionResult built with the same method, and the call made once actionThatNeedsTarget
 * is set acts on targetedTile and clears the targeting state. AfterActionTick then advances game
 * time, quests, hunger-driven healthiness, room safety and the wait-to-strike damage bonus.
 */
using Newtonsoft.Json;
using Rewired;
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[HideInInspector]
public class Player : Entity, IJsonSerializable<JsonEntity> {

    /// <summary>
    /// Localization keys; they are passed either to uiDynamicWorldTextGroup.GenericInform or to
    /// LanguageManager.GetTextValue, and a few are used as prefixes that get an enum name or number
    /// appended.
    /// </summary>
    private readonly string I18N_NO_MORE_REST_NEEDED = "no.more.rest.needed";
    private readonly string I18N_ROBBED_DURING_REST = "robbed.while.resting";
    private readonly string I18N_ROBBED_DURING_REST_SUFIX = "robbed.while.resting.sufix";
    private readonly string I18N_SOME_NOISES_WOKE_YOU_UP = "heard.noises.while.resting";
    private readonly string I18N_AMBUSHED_DURING_REST = "ambushed.while.resting";
    /// <summary>
    /// Fraction returned by GetRangedPassThroughRate for the player, overriding whatever the base
    /// entity would report.
    /// </summary>
    private static readonly float PLAYER_RANGED_PASS_THROUGH_RATE = 0.5f;
    private float leaveLevelDelay = 0;
    public LayerMask tileLayer;
    public GameObject restIconGO;
    private Gender gender;
    private int birthDay;
    private int birthMonth;
    private int age;
    private float height;
    private int characterWeight;
    /// <summary>
    /// Soul points gathered during this run: reset to 0 for a new character, raised through
    /// AddSoulPoints, saved in GetJson and handed to the soul essence manager only when a
    /// non-story-mode death ends the game.
    /// </summary>
    public int soulPointsAcomulated;
    /// <summary>
    /// Divisor applied to every energy change in ChangeEnergyBy; it starts at 1, grows by one per
    /// draining change that leaves energy at or below zero, and returns to 1 on any other change.
    /// </summary>
    private float diminishingReturns = 1f;
    /// <summary>
    /// Chosen difficulty; it supplies the starting inventory, starting equipped gear and initial XP
    /// in Start, and a multiplier on food consumption in UpdateFoodLevel.
    /// </summary>
    private Difficulty difficulty;

    protected UIHandler uiHandler;
    protected UITopGameGUI uiTopGameGUI;

    public AudioClip swapWeaponsAudio;
    private readonly string I18N_NEAR_WEIGHT_LIMIT = "near.weight.limit";

    /// <summary>
    /// Raw food amount; every hunger level is derived from it through the race metabolism, and
    /// UpdateFoodLevel only lowers it while it is above zero.
    /// </summary>
    public float currentFoodLevel;
    /// <summary>
    /// Raw healthiness amount; UpdateHealthinessLevel keeps it between 1 and the maximum value of
    /// the ExtremelyHealthy level, and the healthiness status shown is derived from it.
    /// </summary>
    public float currentHealthinessAmount;

    /// <summary>
    /// Quests keyed by their unique id; CheckQuestsCompletitionOnTick moves a quest from here to
    /// finishedQuests once CheckAndAward reports it completed.
    /// </summary>
    public Dictionary<int, BaseQuest> unfinishedQuests;
    public Dictionary<int, BaseQuest> finishedQuests;

    /// <summary>
    /// When set before Awake runs, FillCharacterData loads the character from it instead of from
    /// creation data; FillFromJson also stores the data it just loaded here.
    /// </summary>
    [HideInInspector]
    public JsonPlayer playerLoadedData;
    /// <summary>
    /// Request flag for a line-of-sight refresh: UpdateView raises it and Update clears it only
    /// after the level has finished loading, so a request made during loading is kept until it can
    /// run.
    /// </summary>
    private bool updateViewTrigger = true;

    /// <summary>
    /// Set when target selection starts on the tile under the mouse; the next keyboard target move
    /// then starts from the player's neighbour instead of the current target's neighbour.
    /// </summary>
    private bool justStartedTargetingAction;
    /// <summary>
    /// Non-null while a targeted action waits for its target; the targeted action methods check it
    /// to tell their first phase (queue a request) from their second phase (act on targetedTile).
    /// </summary>
    public NeedsTargetActionResult actionThatNeedsTarget;
    /// <summary>
    /// Encounter produced by moving or waiting on a world-map tile; while set it blocks automatic
    /// actions, and TakeAction loads it after the dequeued action and then clears it.
    /// </summary>
    private Encounter encounterToLoad;
    /// <summary>
    /// Raised in Start and cleared on the first Update.
    /// </summary>
    private bool justLoaded;

    /// <summary>
    /// True only when the character was built from creation data; Start then hands out starting
    /// gear, quests, XP and action-bar mappings, while a loaded character skips all of that.
    /// </summary>
    private bool newCharacter = false;
    public bool killedInsectoidQueen;
    private readonly string I18N_EQUIP_ADDITIONAL_AMMO_TITLE = "popup.equip.additional.ammo.title";
    private readonly string I18N_EQUIP_ADDITIONAL_AMMO_DESCRIPTION = "popup.equip.additional.ammo.description";
    private readonly string I18N_CANT_USE_DOOR_SO_FAR = "cant.use.door.from.so.far";
    private readonly string I18N_CANT_USE_DOOR_ON_SELF = "cant.use.door.on.self";
    private readonly string I18N_CANT_KICK_SO_FAR = "cant.kick.so.far";
    private readonly string I18N_CANT_DO_THAT_IN_WM = "cant.do.that.in.wm";
    private readonly string I18N_NEED_TO_SWAP_WITH_FRIENDLY_CHARACTER = "swap.need.to.be.friendly.entity";
    private readonly string I18N_NEED_TO_BE_AT_ONE_TILE_TO_SWAP = "swap.need.to.be.at.one.distance";
    private float initialTimeMark;
    /// <summary>
    /// Ammo offered in the equip popup, kept between CheckForMoreAmmo and the accept callback that
    /// equips it and clears it.
    /// </summary>
    private Ammo ammoToEquip;
    /// <summary>
    /// Preferred auto-target for ranged targeting while it is alive; TakeAction clears it when it
    /// is found dead.
    /// </summary>
    private Entity lastNPCTargeted;
    private readonly string I18N_ENEMIES_NEAR_BY = "enemies.near.by";
    /// <summary>
    /// True while rest, auto-explore or repeated movement runs; TakeAction then re-runs
    /// ExecuteContinousAction each turn until StopContinuesAction resets it.
    /// </summary>
    public bool isDoingContinousAction;
    /// <summary>
    /// Action type the continuous action is expected to produce; TakeAction stops the continuous
    /// action when the dequeued result has a different source.
    /// </summary>
    private ActionType continuesActionType;
    /// <summary>
    /// Method re-invoked by TakeAction to continue the continuous action, for example WaitAction
    /// while resting or AttemptMoveUp when holding a direction.
    /// </summary>
    private System.Action ExecuteContinousAction;
    private readonly string I18N_RESTING_NOT_ALLOWED_IN_WM = "resting.not.allowed.in.world.map";
    private readonly string I18N_NO_POINT_IN_RESTING_HERE = "no.point.in.resting";
    private readonly string I18N_AUTOEXPLORE_IN_WM_NOT_ALLOWED = "autoexplore.in.wm.not.allowed";
    private readonly string CAN_NOT_AUTOEXPLORE_WITH_ENEMIES_NEARBY = "autoexplore.with.enemies.not.allowed";
    /// <summary>
    /// Remaining tiles of a click-to-move or auto-explore path; WalkPath takes one tile from the
    /// front per step and nulls the list when the walk ends or is interrupted.
    /// </summary>
    private List<Tile> mouseWalkPath;
    /// <summary>
    /// While true, clicks do not start movement, and SwapPosition acts on targetedTile directly
    /// instead of first asking for a target.
    /// </summary>
    private bool isInContextualMenu;
    /// <summary>
    /// Upper bound enforced by the levelOfPhysicalDamageWaitBonus setter; the two multipliers below
    /// are returned for bonus levels 1 and 2 by GetAdditionalPhysicalBonusMultiplier.
    /// </summary>
    public static readonly int MAX_LEVEL_OF_PHYSICAL_DAMAGE_WAIT_BONUS = 2; // not includign those that do not produce movement
    private int _levelOfPhysicalDamageWaitBonus = 0; // not includign those that do not produce movement
    public static readonly float PHYSICAL_DAMAGE_WAIT_BONUS_LVL_1 = 1.8f; // not includign those that do not produce movement
    public static readonly float PHYSICAL_DAMAGE_WAIT_BONUS_LVL_2 = 2f; // not includign those that do not produce movement
    /// <summary>
    /// Result of the last CheckLocationSafety: Open, Closed or Locked; CheckRestingInterruptions
    /// uses it, and a Locked room suppresses rest interruptions entirely.
    /// </summary>
    private Level.LocationSafety locationSafety;
    private readonly string I18N_HUNGER_LVL_IS = "hunger.lvl.is.";
    private readonly string I18N_HUNGER_LVL_IS_NOT = "hunger.lvl.is.not.";
    private readonly string I18N_ADDED_NUTRITION_SUFIX = "satiation";
    /// <summary>
    /// Reused buffer for quests found complete in one tick, so they can be moved between the quest
    /// dictionaries after enumeration has finished.
    /// </summary>
    private readonly HashSet<BaseQuest> questsJustCompletedCache = new HashSet<BaseQuest>();
    private readonly string I18N_NEW_QUEST = "quest.new";
    private readonly string I18N_DESCRIBE_PLAYER = "describe.player.";
    /// <summary>
    /// Number of description variants; Random.Range with integer arguments excludes the upper
    /// bound, so Describe picks a suffix from 0 to 6.
    /// </summary>
    private readonly int NUM_PLAYER_DESCRIPTIONS = 7;
    /// <summary>
    /// Maps the ids stored in action-bar slots to the usables they stand for; FillFromJson rebuilds
    /// it from talents, items, equipment and spells when loading a save.
    /// </summary>
    public Dictionary<int, IUsable> usablesByMappedId;

    /// <summary>
    /// Collections, empty equipment and the cached UI references must exist before
    /// FillCharacterData runs, because both of its paths end in SetupDisplay, which writes to
    /// uiTopGameGUI and reads currentlyEquiped, and FillFromJson fills currentlyEquiped.
    /// </summary>
    private void Awake() {
        base.Awake();
        this.usablesByMappedId = new Dictionary<int, IUsable>();
        this.finishedQuests = new Dictionary<int, BaseQuest>();
        this.unfinishedQuests = new Dictionary<int, BaseQuest>();
        this.uiHandler = GameManager.instance.uiHandler;
        this.uiTopGameGUI = this.uiHandler.uiTopGameGUI;
        this.temporalWeight = 0;
        this.entitiesInView = new HashSet<Entity>();
        // Equipment starts empty and owned by this player; a save load fills it from JSON
        // afterwards, while a new character is equipped later in Start.
        this.currentlyEquiped = EquipmentSetup.Empty();
        this.currentlyEquiped.SetOwner(this);

        // Fill character data;
        FillCharacterData();
    }

    public void SetKilledInsectoidQueen() {
        this.killedInsectoidQueen = true;
    }

    /// <summary>
    /// Runs after Awake, so newCharacter already tells whether the character came from creation
    /// data or from a save; only the first case gets starting content, the second gets a
    /// campaign-specific quest patch.
    /// </summary>
    protected override void Start() {
        base.Start();

        this.factions.Add(EntityFaction.Player);
        // The Player faction is added in every mode, but line of sight and the coin display are
        // skipped in editor mode.
        if (!GameManager.instance.inEditorMode) {
            UpdateLoS();
            this.uiHandler = GameManager.instance.uiHandler;
            this.uiHandler.uiExtendedGUI.uiInventoryInfo.UpdateCoins(this.gold);
        }
        justLoaded = true;

        // The first Potion met in the starting equipment list is mapped to slot 5 of the active
        // action bar; talents and spells are mapped later with MapToFreeSlot, after that slot is
        // already taken.
        if (newCharacter) {
            List<Item> startingEquipment = difficulty.GetStartingEquipment();
            Potion foundPotion = null;
            foreach (Item item in startingEquipment) {
                this.AddItemToEntity(item);
                if(foundPotion == null && item is Potion) {
                    foundPotion = item as Potion;
                }
            }

            if (foundPotion != null) {
                GameManager.instance.GetCurrentlyActiveActionBar().MapUsable(foundPotion, 5);
            }

            // Starting gear is first added to the inventory and then equipped, so each item is
            // owned before Equip looks for it.
            List<Item> gearInHand = difficulty.GetStartingEquipedGear();
            foreach (Item item in gearInHand) {
                this.AddItemToEntity(item);
                this.Equip(item);
            }

            // The main quest is added silently (no floating text, no quest window) and becomes the
            // tracked quest; a world with no main quest skips both.
            BaseQuest mainQuest = GameManager.instance.GetWorldMetaInfo().GetMainQuest();
            if (mainQuest != null) {
                this.AddQuest(mainQuest, false, false);
                GameManager.instance.currentGameInfo.currentTrackedQuestId = mainQuest.GetUniqueId();
            }

            GameManager.instance.GetWorldMetaInfo().SetSpecificStartingItems(this);

            // starting  xp
            IncreaseXP(difficulty.GetInitialXP());

            foreach (ActiveTalent at in currentActiveTalents.Values) {
                GameManager.instance.GetCurrentlyActiveActionBar().MapToFreeSlot(at);
            }

            foreach (IUsable spell in knownSpells) {
                GameManager.instance.GetCurrentlyActiveActionBar().MapToFreeSlot(spell);
            }
            // Healthiness starts one point above the top value of the UnHealthy level;
            // SetHealthinessLevel then adds the matching healthiness status.
            this.soulPointsAcomulated = 0;
            SetHealthinessLevel(HealthinessLevel.GetMaximumHealthinessValueForHealthinessLevel(HealthinessLevel.Id.UnHealthy) + 1);
            // Soul essence enhancements are applied last, after gear, quests, XP and healthiness
            // are in place.
            GameManager.instance.soulEssenceManager.ApplyStartingEnhancements(this);
        } else {
            // load additional content it apropiate
            if (GameManager.instance.campaign.GetId() == Campaign.Id.Main) {              
                BaseQuest attuningSealingGemQuest = GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
                if(attuningSealingGemQuest == null) {
                    attuningSealingGemQuest = GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
                }

                // patch fix for migration to workd map
                if (attuningSealingGemQuest != null && attuningSealingGemQuest.WasCompleted()) {
                    // The size check stops the two extra requirements from being added on every
                    // load: a saved list of 6 becomes 8, so later loads skip the block; a list of
                    // 4 would become 6 and receive them again.
                    if (attuningSealingGemQuest.questRequirements.Count <= 6) {
                        attuningSealingGemQuest.questRequirements.Add(new DestroyTheBarriersOpenTheShadowGateRequirement());
                        attuningSealingGemQuest.questRequirements.Add(new DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement());
                    }

                    // Rewards are filled only when missing or empty, and CheckAndAward runs right
                    // away, so an already completed quest pays out the newly set rewards once.
                    if (attuningSealingGemQuest.questRewards == null || attuningSealingGemQuest.questRewards.Count <= 0) {
                        attuningSealingGemQuest.questRewards = new List<BaseQuestReward>();
                        attuningSealingGemQuest.questRewards.Add(QuestRewardsRepository.AttuningTheSealingGemReward1);
                        attuningSealingGemQuest.questRewards.Add(QuestRewardsRepository.AttuningTheSealingGemReward2);
                        attuningSealingGemQuest.CheckAndAward(this);
                    }
                }
            }
          
        }
        
    }

    public override int ChangeEnergyBy(int amount) {
        // Energy changes are divided by the current divisor and rounded. Example: energy 5,
        // divisor 1, change -10 gives -10 and energy -5, so the divisor becomes 2; the next -10
        // becomes -5 (energy -10, divisor 3), and the one after becomes RoundToInt(-3.33) = -3.
        // The scaled amount, not the requested one, is returned.
        amount = Mathf.RoundToInt(amount / diminishingReturns);
        this.energy += amount;

        // A non-positive change that leaves the energy at or below zero raises the divisor by one,
        // and any other change resets it to 1.
        if (amount <= 0 && this.energy <= 0) {
            diminishingReturns++;
        } else {
            diminishingReturns = 1f;
        }

        return amount;
    }

    public Difficulty GetDifficulty() {
        return this.difficulty;
    }

    public Gender GetGender() {
        return this.gender;
    }

    public int GetBirthDay() {
        return this.birthDay;
    }

    public int GetBirthMonth() {
        return this.birthMonth;
    }

    public void IncreaseAge() {
        this.age++;
    }

    public int GetAge() {
        return this.age;
    }

    public float GetHeight() {
        return this.height;
    }

    public int GetCharacterWeight() {
        return this.characterWeight;
    }

    /// <summary>
    /// Builds the character either from saved data or from creation data, then does the steps both
    /// paths share: display setup, player type and tier, and the initial weight status.
    /// </summary>
    public void FillCharacterData() {
        //if an existing game is being loaded
        if (playerLoadedData != null) {
            this.FillFromJson(playerLoadedData);
        } else {
            //if we are starting a new game
            GameObject characterCreator = GameObject.Find("CharacterCreator");
            CharacterCreationData ccData;
            if (characterCreator != null) {
                //get the CharacterCreationData stored in CharacterCreator class from the scene of character selection
                ccData = characterCreator.GetComponent<CharacterCreator>().GetCharacterCreationData();
            } else {
                //settings defaults for debugging purposes only
                ccData = new CharacterCreationData("Eghoss", EntityClass.Warrior, Race.Human);
                ccData.gender = Gender.MALE;
            }

            //now fill the data
            this.race = ccData.race;
            // Hit points, arcane threads and mana all start at their maximums; mana's maximum is
            // derived from the attributes set just before.
            this.entityClass = ccData.characterClass;
            this.fixedAttributes = ccData.GetInitialAttributes();
            this.maxHitPoints = ccData.GetInitialHp();
            this.hitPoints = this.maxHitPoints;
            this.maxArcaneThreads = ccData.GetMaxArcaneThreadStrength();
            this.arcaneThreadsCohesionRecoverRate = ccData.GetArcaneThreadStrengthRecoverRate();
            this.arcaneThreads = this.maxArcaneThreads;
            this.maxMana = ccData.GetInitialMana(fixedAttributes);
            this.mana = this.maxMana;
            this.entityName = ccData.name;
            // The birth day is drawn after the month because the campaign chooses the day within
            // the given month.
            this.birthMonth = GameManager.instance.campaign.RandomizeMonth();
            this.birthDay = GameManager.instance.campaign.RandomizeDay(this.birthMonth);
            this.age = this.race.GetRandomizedStartingAge();
            this.height = this.race.GetRandomizedStartingHeight();
            this.characterWeight = this.race.GetRandomizedStartingWeight();
            // achievements related to world lore
            AchievementManager.Instance().UpdateCatPersonAchievement(this.race);

            this.gender = ccData.gender; 
            this.difficulty = ccData.difficulty;
            getsHitSounds = race.GetGotHitSounds(gender.id);
            this.uniqueId = 0; //this is the standard id for this characters, to identify it no matter the List the player is included in
            ccData.ApplyClassSpecifics(this);
            // Marks the character as new so Start hands out starting gear, quests and XP.
            this.newCharacter = true;
            // Food starts at the top value of the Satiated band for this race, so SetFoodLevel has
            // no hunger status to add.
            SetFoodLevel(this.race.metabolism.GetMaximumFoodValueForHungryLevel(Metabolism.HungerLevel.Satiated));

            // Racial abilities are added before class abilities.
            this.AddAbilities(race.GetRacialAbilities());
            this.AddAbilities(this.entityClass.GetClassAbilities());
        }
        SetupDisplay();

        this.entityType = EntityType.Player;
        this.entityTier = EntityTier.Champion;
        // The weight status is computed from WeightNormal as the previous state with noMessages
        // set, so creating or loading a character shows no weight message.
        StatusEffect.Id weightStatus = Formulas.GetStatusForWeight(this);
        UpdateWeightStatuseffects(StatusEffect.Id.WeightNormal, weightStatus, true);
    }

    public string GetContextSensitiveStatusEffectTooltip(StatusEffect.Id statusEffectId) {
        return TranslateUtils.GetStatusEffectTextFor(this, statusEffectId);
    }

    public void ShowManaBar() {
        uiTopGameGUI.ShowManaBar();
    }

    /// <summary>
    /// The mana bar stays visible for any character that can cast spells.
    /// </summary>
    public void HideManaBar() {
        if (!CanUseSpells()) {
            uiTopGameGUI.HideManaBar();
        }
    }

    /// <summary>
    /// Called every tenth frame from Update; after refreshing name, top bar, XP bar and status
    /// icons it gives the tutorial manager several chances to play steps.
    /// </summary>
    public override void UpdateRendersAndUI() {
        base.UpdateRendersAndUI();
        this.uiHandler.UpdateCharacterName(this.entityName);
        this.uiTopGameGUI.UpdateTopUI(this);
        this.uiHandler.uiExpirienceBar.UpdateCharacterXP(this.level, this.xpManager.GetXPForLevel(this.level), this.currentXP, this.xpManager.GetXPForLevel(this.level + 1));
        this.uiTopGameGUI.currentStatusEffects.InformStatusEffects(this.currentAmountsOfStatusEffects);

        TutorialManager tutorialManager = GameManager.instance.tutorialManager;
        // Asks for the low-HP tutorial when HitPointChangeBetweenTick is zero or below;
        // PlayTutorialIfNeeded decides whether it actually plays.
        if (HitPointChangeBetweenTick() <= 0) {
            tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.HP_LOW_DRINK_POTION_REGEN);
        }

        // The enemy-sighted tutorial needs an enemy that can really be attacked: any enemy when a
        // ranged weapon is equipped, an enemy in line of fire with a staff, or one reachable in
        // melee. The loop stops at the first match.
        if (IsEnemyWithinSight() && !tutorialManager.HasPlayed(TutorialManager.StepId.ENEMY_SIGHTED)) {
            foreach (Entity entity in this.enemiesInView) {
                float atackAngleIfNotMeleeIsNotPossibleWillBeIgnored;
                if (this.currentlyEquiped.HasRangedWeaponsEquiped() || (this.currentlyEquiped.HasStaffEquiped() && this.RangedAttackPossible(entity.tile, true, false, out atackAngleIfNotMeleeIsNotPossibleWillBeIgnored))) {
                    tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.ENEMY_SIGHTED);
                    break;
                } else if (this.MeleeAttackPossible(this.tile, entity.tile, true)) {
                    tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.ENEMY_SIGHTED);
                    break;
                }
            }          
        }
        tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.GRAB_ITEM);
        tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.ABILITY);
        tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.EQUIP_WEAPON);
        tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.STAIRS);
    }

    /// <summary>
    /// The status icons are refreshed only when the base reports that the weight status changed.
    /// </summary>
    protected override bool UpdateWeightStatuseffects(StatusEffect.Id previusWeightStatusEffect, StatusEffect.Id currentWeightStatusEffect, bool noMessages) {
        if (base.UpdateWeightStatuseffects(previusWeightStatusEffect, currentWeightStatusEffect, noMessages)) {
            uiTopGameGUI.currentStatusEffects.InformStatusEffects(this.currentAmountsOfStatusEffects);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The UI tick runs only while the effect is still present, so an effect that ended on this
    /// tick does not flash in the bar.
    /// </summary>
    public override void InformEffectTickedForFX(StatusEffect.Id statusEffect) {
        base.InformEffectTickedForFX(statusEffect);
        if (this.currentAmountsOfStatusEffects.ContainsKey(statusEffect)) {
            this.uiTopGameGUI.currentStatusEffects.VisualyTick(statusEffect);
        }
    }

    /// <summary>
    /// The line-of-sight refresh waits until the level reports it is loaded; until then the flag
    /// stays raised.
    /// </summary>
    private void UpdateViewRadiusTriggered() {
        if (this.updateViewTrigger && GameManager.instance.GetCurrentLevel().IsLoaded()) {
            this.UpdateLoS();
            this.updateViewTrigger = false;
        }
    }

    public void UpdateView() {
        this.updateViewTrigger = true;
    }

    /// <summary>
    /// A successful pickup counts as waiting for the prepared damage bonus: it keeps the bonus
    /// through the next tick and raises its level by one.
    /// </summary>
    public override bool PickUp() {
        if (base.PickUp()) {
            this.continuePreparedBonus = true;
            this.CheckPhysicalPreparedDamageWaitBonus();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Opens the pick-up window for the current tile instead of taking everything, with the same
    /// bonus handling as PickUp; it returns false and does nothing when the tile has no items.
    /// </summary>
    public bool PickUpDetails() {
       
        if (tile.HasAnyItem()) {
            this.uiHandler.uiPickUpWindow.Open(tile);
            this.continuePreparedBonus = true;
            this.CheckPhysicalPreparedDamageWaitBonus();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows the tooltip of each item bag on a visible tile and hands that list of bags to a
    /// coroutine that hides them again.
    /// </summary>
    public void ShowItemsOnFloor() {
        HashSet<Tile>.Enumerator itemEnumerator = this.canView.GetEnumerator();

        List<ItemBag> itemBagsToHide = new List<ItemBag>();
        while (itemEnumerator.MoveNext()) {
            Tile t = itemEnumerator.Current;
            if (t.HasAnyItem()) {
                ItemBag itembag = t.GetItemBag();
                if(itembag != null &&  itembag.itemsTooltip != null) {
                    itembag.itemsTooltip.ShowIfPosible();;
                    itemBagsToHide.Add(itembag);
                }
            }
        }

        StartCoroutine(HideItemsTooltipCoroutine(itemBagsToHide));
    }

    /// <summary>
    /// WaitUntil checks its condition once per frame; it ends when the show-items button is
    /// released or when the summed frame time passes 25 seconds, whichever comes first.
    /// </summary>
    public IEnumerator HideItemsTooltipCoroutine(List<ItemBag> items) {

        float timePassedHoldingViewItemsOnFloor = 0f;
        yield return new WaitUntil(() => {
            if (UIHelp.GetRewiredPlayer().GetButtonUp(InputGameAction.INPUT_ACTION_SHOW_ITEMS_ON_FLOOR_ID)) {
                return true;
            } else {
                timePassedHoldingViewItemsOnFloor += Time.deltaTime;
                if(timePassedHoldingViewItemsOnFloor > 25f) {
                    return true;
                }
                return false;
            }
        });

        List<ItemBag>.Enumerator itemsEnumerator = items.GetEnumerator();
        while (itemsEnumerator.MoveNext()) {
            ItemBag item = itemsEnumerator.Current;
            if (item.itemsTooltip != null) {
                item.itemsTooltip.Hide();
            }
        }
    }

    /// <summary>
    /// The world-map terrain multiplier is computed once and used both for the move's energy cost
    /// in the base and for world-map exploration below; off the world map it is 1.
    /// </summary>
    protected override void OnCanMove(Tile t, ActionType movementType, bool doNotEnqueueMovementResult) {
        float energyUseTerrainPenalty = ProcessWorldMapMoveIfNeeded(t);

        base.OnCanMove(t, movementType, doNotEnqueueMovementResult, energyUseTerrainPenalty);

        // Stepping onto items marks the bag explored, so auto-explore no longer stops for it.
        if (t.HasAnyItem()) {
            t.GetItemBag().wasNotExploredFlag = false;
            // Coins are picked up automatically only when no enemy is in view or every enemy in
            // view is Object-tier; ammo only when the bag holds an item equal to the currently
            // equipped ammo.
            if (this.enemiesInView.Count <= 0 || this.enemiesInView.FindAll(e => e.entityTier == EntityTier.Object).Count == this.enemiesInView.Count) {
                this.PickUp(ItemType.Coins);
                if (t.GetItemBag().ListAll().Find(i => i.itemType == ItemType.Ammo && i.Equals(currentlyEquiped.GetEquiped(BodyPart.Ammo))) != null) {
                    this.PickUp(ItemType.Ammo);
                }
            }
        }

        // Any encounter found while exploring the world-map tile is kept for TakeAction, which
        // loads it after the move's result.
        this.encounterToLoad = ExploreIfWorldMap(t, energyUseTerrainPenalty);
    }

    /// <summary>
    /// A blocked move still queues a result with couldTakeAction false and energy -1; when a
    /// continuous action is running, TakeAction stops it on such a result.
    /// </summary>
    protected override void OnCantMove<T>(T target) {
        base.OnCantMove(target);
        ActionResult actionResult = new ActionResult(false, -1, ActionType.MovementType);
        this.EnqueueResult(actionResult);
    }

   

    // Update is called once per frame
    public override void Update() {
        // Gameplay input is handled here only outside the InGame and InGameNeedsTarget states; in
        // those two states TakeAction handles input on the player's turn.
        base.Update();
        this.UpdateViewRadiusTriggered();
        if (this.justLoaded) {
            this.justLoaded = false;
        }
        // The full UI refresh runs on frames whose count is a multiple of 10, such as 0, 10 and
        // 20.
        if (Time.frameCount % 10 == 0) {
            this.UpdateRendersAndUI();
        }
        GameState gameState = GameManager.instance.stateInputHandler.GetCurrentGameState();
        if (gameState != GameState.InGame && gameState != GameState.InGameNeedsTarget) {
            GameManager.instance.stateInputHandler.ProcessPlayerInput();
        }
    }

    /// <summary>
    /// The collider is fetched lazily and only once, and the terrain of the current tile is shown
    /// in the UI.
    /// </summary>
    public void SetUp() {
        if (this.boxCollider == null) {
            this.boxCollider = GetComponent<BoxCollider2D>();
        }

        this.tile.UIInformTerrain();
    }

    public void UpdateLoSDebug() {
        if (this.tile.visibleState.Equals(TileVisibilityState.UNEXPLORED)) {
            UpdateLoS();
        }
    }

    public override void UpdateLoS() {
        this.UpdateLoS(this.tile);
    }

    /// <summary>
    /// Tiles visible before the recompute are marked explored first, so tiles that drop out of view
    /// stay explored.
    /// </summary>
    public override void UpdateLoS(Tile tile) {
        //force visibleTiles to be explored 
        foreach (Tile t in this.canView) {
            t.SetExplored();
        }
        base.UpdateLoS(tile);

        // An obstructed tile directly above a visible tile is lit as well; those tiles are
        // collected first and lit in a separate pass.
        List<Tile> couldBeLightenUp = new List<Tile>();

        foreach (Tile t in this.canView) {
            if (t.topNeighbour != null && t.topNeighbour.HasObstruction()) {
                couldBeLightenUp.Add(t.topNeighbour);
            }
        }

        foreach (Tile t in couldBeLightenUp) {
            LightenTileUp(t);
        }

        foreach (Tile t in this.canView) {
            t.AdjustNeigbourVisibilityTransitionsOfVisible();
        }

        // Standing on a world-map tile gives the tutorial manager a chance to play the world-map
        // step.
        if (this.tile is WorldMapTile) {
            GameManager.instance.tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.WORLD_MAP);
        }
    }

    /// <summary>
    /// Besides lighting the tile, an Object-tier entity that is not a path obstruction gets marked
    /// explored, except during a continuous action, so auto-explore can still stop at objects first
    /// spotted while it runs.
    /// </summary>
    public override void LightenTileUp(Tile t) {
        t.LightenUp();
        base.LightenTileUp(t);
        if (t.HasEntity()) {
            Entity anotherEntity = t.entity;
            if (anotherEntity.entityTier.id == EntityTier.Id.Object
                    && !(anotherEntity as NPC).IsPathObstructionObject()
                    && !this.isDoingContinousAction) {
                anotherEntity.wasExploredFlag = true;
            }
        }
    }

    /// <summary>
    /// Runs after each action: game time advances by the level's minutes per turn, quests and
    /// armour statuses are checked, and the wait bonus is kept, raised or removed.
    /// </summary>
    public override bool AfterActionTick() {
        bool couldTakeActionOnTick = base.AfterActionTick();
        int minutesPerTurn = GameManager.instance.levelManager.GetTimePerTurnInMinutes();
        GameManager.instance.TickTime(minutesPerTurn);
        CheckQuestsCompletitionOnTick();
        this.CheckArmorMitigationStatusEffects();
        // When the last action set continuePreparedBonus (waiting or picking up) the flag is
        // consumed and the bonus kept; otherwise any completed action removes the bonus, unless
        // the player is invisible, in which case the bonus grows.
        if (continuePreparedBonus && couldTakeActionOnTick) {
            continuePreparedBonus = false;
        } else if (couldTakeActionOnTick) {
            if (this.IsInvisible()) {
                this.CheckPhysicalPreparedDamageWaitBonus();
            } else {
                RemovePhysicalDamageWaitBonus();
            }
        }

        // Room safety is recomputed on every tick except while a continuous MoveTo, as set by
        // auto-explore, is running.
        if (!isDoingContinousAction || continuesActionType!=ActionType.MoveTo) {
            CheckLocationSafety();
        }
        

        // A warning appears when the weight speed modifier drops below 0.1 after an action that
        // could be taken.
        if (couldTakeActionOnTick && Formulas.WeightEffectOnSpeedModifier(this) < 0.1f) {
            uiDynamicWorldTextGroup.GenericInform(I18N_NEAR_WEIGHT_LIMIT);
        }

        // Healthiness moves each tick according to the current hunger level.
        UpdateHealthinessLevel();
        return couldTakeActionOnTick;
    }

    /// <summary>
    /// Armour that penalizes mana regeneration adds ArmorManaBlockade only for spellcasters, and
    /// armour that adds a discovery penalty adds Noisy only for characters with a stealth talent;
    /// Noisy is removed otherwise.
    /// </summary>
    public void CheckArmorMitigationStatusEffects() {
        if (this.CanUseSpells()) {
            if (Formulas.GetManaRegenArmorPenalty(this) > 0) {
                AddStatusEffect(StatusEffect.Id.ArmorManaBlockade);
            } else {
                RemoveStatusEffect(StatusEffect.Id.ArmorManaBlockade, true);
            }
        }
        if (this.HasAbility(TalentRepository.StealthI)
            || this.HasAbility(TalentRepository.StealthII)
            || this.HasAbility(TalentRepository.StealthIII)) {
            if (Formulas.GetWeightArmorMiticationDiscoverPenalty(this) > 0) {
                AddStatusEffect(StatusEffect.Id.Noisy);
            } else {
                RemoveStatusEffect(StatusEffect.Id.Noisy, true);
            }
        } else {
            RemoveStatusEffect(StatusEffect.Id.Noisy, true);
        }
    }

    /// <summary>
    /// Opening and closing doors queue a result with the door-change energy cost, then recompute
    /// room safety, since a door can turn a room from open to closed, and refresh line of sight.
    /// </summary>
    protected override void TryToOpenDoor(Door door) {
        door.OpenDoor(this);
        ActionResult actionResult = new ActionResult(this);
        actionResult.source = ActionType.ChangeDoorState;
        actionResult.energyUsed = ActionType.ChangeDoorState.baseEnergyCost;

        actionResult.couldTakeAction = true;
        this.EnqueueResult(actionResult);
        this.CheckLocationSafety();
        this.UpdateLoS();
    }

    protected override void TryToCloseDoor(Door door) {
        door.CloseDoor(this);
        ActionResult actionResult = new ActionResult(this);
        actionResult.source = ActionType.ChangeDoorState;
        actionResult.energyUsed = ActionType.ChangeDoorState.baseEnergyCost;
        
        actionResult.couldTakeAction = true;
        this.EnqueueResult(actionResult);
        this.CheckLocationSafety();
        this.UpdateLoS();
    }

    /// <summary>
    /// When a ranged weapon is equipped and the ammo slot is empty, the first inventory ammo that
    /// fits the weapon type is offered in a yes/no popup; in every other case the not-enough-ammo
    /// message is shown.
    /// </summary>
    public void CheckForMoreAmmo() {
        List<Item> ammo = this.GetItemsByType(ItemType.Ammo);
        RangedWeapon weapon = this.currentlyEquiped.GetRangedWeapon();
        bool informed = false;
        if (ammo.Count > 0 && weapon != null && !currentlyEquiped.currentlyEquiped.ContainsKey(BodyPart.Ammo)) {
            this.ammoToEquip = ammo.Find(a => (a as Ammo).GetWeaponTypeItsUsed() == weapon.GetWeaponType()) as Ammo;
            if (this.ammoToEquip != null) {
                UIDecisionPopup decisionPopup = GameManager.instance.uiHandler.uiDecisionPopup;
                string title = LanguageManager.Instance.GetTextValue(I18N_EQUIP_ADDITIONAL_AMMO_TITLE);
                string description = LanguageManager.Instance.GetTextValue(I18N_EQUIP_ADDITIONAL_AMMO_DESCRIPTION);
                // The popup text is the translated description followed by the ammo name and a
                // question mark.
                description = description + ammoToEquip.GetTranslatedName() + "?";
                decisionPopup.SetUp(title, description, AcceptAdditionalAmmoEquip, CancelAdditionalAmmoEquip);
                informed = true;
            }

        }
        if (!informed) {
            InformIfPlayer(RangedWeapon.I18N_NOT_ENOUGH_AMMO);
        }
    }

    /// <summary>
    /// The pending ammo is cleared after equipping, so a second accept without a new offer only
    /// logs an error.
    /// </summary>
    private void AcceptAdditionalAmmoEquip() {
        if (this.ammoToEquip != null) {
            this.Equip(this.ammoToEquip);
            this.ammoToEquip = null;
        } else {
            Debug.LogError("Trying to auto-equip none existent ammo");
        }
    }

    private void CancelAdditionalAmmoEquip() {
        InformIfPlayer(RangedWeapon.I18N_NOT_ENOUGH_AMMO);
    }

    /// <summary>
    /// The experience bar gets the XP values at the current and next level so it can show progress
    /// within the level.
    /// </summary>
    public override void IncreaseXP(long xpInc) {
        base.IncreaseXP(xpInc);
        this.uiHandler.uiExpirienceBar.UpdateCharacterXP(this.level, this.xpManager.GetXPForLevel(this.level), this.currentXP, this.xpManager.GetXPForLevel(this.level + 1));
    }

    /// <summary>
    /// A level-up forces the experience bar to re-render with the new level's bounds.
    /// </summary>
    public override bool LevelUps() {
        bool hasLeveledUp = base.LevelUps();
        if (hasLeveledUp) {
            GameManager.instance.uiHandler.uiExpirienceBar.UpdateCharacterXPForceRender(this.level, this.xpManager.GetXPForLevel(this.level), this.currentXP, this.xpManager.GetXPForLevel(this.level + 1), true);
        }

        return hasLeveledUp;
    }

    public override BodyPart[] Equip(Item itemToEquip) {
        return Equip(itemToEquip, false, null);
    }

    /// <summary>
    /// While the inventory screen is open, items pushed out by an equip are listed in the item
    /// detail panel.
    /// </summary>
    protected override List<Item> SpecificReplacementHandling(Item itemToEquip, BodyPart[] specificBodyPartsUsed) {
        List<Item> removedItems = base.SpecificReplacementHandling(itemToEquip, specificBodyPartsUsed);
        
        if (GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory) {
            GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.AddReplacedItems(removedItems);
        }
        return removedItems;
    }

    /// <summary>
    /// Every equip change recomputes the armour-related statuses, since the armour worn changes
    /// mana and stealth penalties.
    /// </summary>
    public override BodyPart[] Equip(Item itemToEquip, bool forceReplace, BodyPart[] specificBodyPartsUsed) {
        BodyPart[] bodyPartsUsed = base.Equip(itemToEquip, forceReplace, specificBodyPartsUsed);
        this.CheckArmorMitigationStatusEffects();
        return bodyPartsUsed;
    }

    public override bool UnEquip(BodyPart bodyPart) {
        bool unequiped = base.UnEquip(bodyPart);
        this.CheckArmorMitigationStatusEffects();
        return unequiped;
    }

    /// <summary>
    /// Scheduling for the player is locked for 2.1 seconds, slightly longer than the 2-second wait
    /// in the death coroutine before the game-over screen.
    /// </summary>
    protected override void ProcessDeath(Entity perpetrator) {
        int thisUniqueId = this.uniqueId;
        GameManager.instance.LockShedullingFor(thisUniqueId, 2.1f);

        StartCoroutine(ProcessPlayerDeathCoroutine(perpetrator));
    }

    /// <summary>
    /// Two achievements are checked first: death to a Panther NPC, and death with 12 or more
    /// enemies in view.
    /// </summary>
    private IEnumerator ProcessPlayerDeathCoroutine(Entity perpetrator) {
        if (perpetrator != null && perpetrator is NPC && (perpetrator as NPC).IsTemplate(NPCTemplate.Id.Panther)) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.PANTHER_DYING);
        }
        if (tile!=null && enemiesInView!=null && enemiesInView.Count >= 12) {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEEROY_JENKINGS);
        }

        CurrentGameInfo cgi = GameManager.instance.currentGameInfo;
        // In story mode the save is overwritten with its backup, the GameManager is destroyed and
        // the main scene reloads; otherwise the character is stripped of gear, dies through the
        // base, is hidden and zoomed on, and after 2 seconds the game-over screen opens and the
        // soul points are banked.
        if (cgi.isStoryMode) {
            GameManager.instance.gameSaver.OverrideWithBackup(cgi.gameName, cgi.gameVersion);
            Destroy(GameManager.instance.gameObject);
            SceneManager.LoadScene("main");
        } else {
            //unequip

            foreach (BodyPart bp in BodyPart.GetAllParts()) {
                UnEquip(bp);
            }

            base.ProcessDeath(perpetrator);

            //disable bodyparts

            foreach (BaseBodyRenderer.BodyPartStruct bp in bodyHandler.bodyParts) {
                bp.bodyPartGO.SetActive(false);
            }
            bodyHandler.hitPointBarContainer.SetActive(false);

            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.PLAYER_RIP, this.transform.position);

            GameManager.instance.graphicsManager.Zoom(5.0f, 0.995f);
            yield return new WaitForSeconds(2.0f);        

            GameManager.instance.GameOver(perpetrator);
            GameManager.instance.soulEssenceManager.AddPoints(this.soulPointsAcomulated);
        }
    }

    public void AddSoulPoints(int amount) {
        this.soulPointsAcomulated += amount;
    }

    public int GetSoulPoints() {
        return this.soulPointsAcomulated;
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Exit") {

        } else if (other.tag == "Item") {
            // A collider tagged Item is deactivated on contact.
            other.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Changes the weapon set, re-renders the body and queues a zero-energy result, so the swap
    /// does not cost a turn's energy.
    /// </summary>
    public void SwapWeaponSet() {
        currentlyEquiped.ChangeWeaponSet();
        bodyHandler.UpdateBodyRender(currentlyEquiped);
        GameManager.instance.audioManager.PlayRandomSFXAt(new AudioClip[] { swapWeaponsAudio }, tile, 0.9f);
        ActionResult actionResult = new ActionResult(
                true,
                0,
                ActionType.ChangeWeaponSet
            );
        EnqueueResult(actionResult);
    }

    /// <summary>
    /// Besides the base queue, the mouse path is cut to its first tile, so at most one more step is
    /// walked.
    /// </summary>
    public override void ClearMovementQueueExceptLast(int uniqueId) {
        base.ClearMovementQueueExceptLast(uniqueId);

        if (mouseWalkPath != null && mouseWalkPath.Count > 1) {
            mouseWalkPath.RemoveRange(1, mouseWalkPath.Count - 1);
        }
    }

    public override void ClearMovementQueue(int uniqueId) {
        base.ClearMovementQueue(uniqueId);
        CleanWalkPath();
    }

    protected override void SignalMovementStop(int entityUniqueId) {
        base.SignalMovementStop(entityUniqueId);
        this.footsteps.Stop();
    }

    /// <summary>
    /// The value passed to the footsteps scales with move speed: inverseMoveTime 10 gives 10^0.3 ×
    /// 0.42 ≈ 0.84.
    /// </summary>
    protected override void SignalMovementStart(int entityUniqueId) {
        base.SignalMovementStart(entityUniqueId);
        this.footsteps.Play(Mathf.Pow(MovingObject.inverseMoveTime, 0.3f) * 0.42f);
    }

    public void CleanWalkPath() {
        mouseWalkPath = null;
    }

    /// <summary>
    /// Automatic stepping and continuous actions are allowed only with no enemy in sight,
    /// HitPointChangeBetweenTick zero or below, and no encounter waiting to load.
    /// </summary>
    private bool CanDoAutomaticAction() {
        return !IsEnemyWithinSight() && HitPointChangeBetweenTick() <= 0 && this.encounterToLoad == null;
    }

    #region takeActionn

    /// <summary>
    /// A positive value from the base is returned as it is; the player-specific handling runs only
    /// when the base returns zero or less.
    /// </summary>
    public override int TakeAction() {
        int returnValue = base.TakeAction();       

        if (returnValue <= 0) {

            // we take action either on movement or no movement
            // that determines if an energy cost action was applied
            // movement automatisation can be interrupted
            // no movement never will be auto-processed

            if (mouseWalkPath != null) {
                // A pending walk path takes one step when automatic action is allowed and is
                // dropped otherwise.
                if (CanDoAutomaticAction()) {
                    WalkPath();
                } else {
                    mouseWalkPath = null;
                }
            }

            GameManager.instance.stateInputHandler.ProcessPlayerInput();
            

            //take care of non movement actions
            if (GetAmountOfActionResultsQueued() > 0) {
                // One result is taken per turn, and its energyUsed is what this method returns.
                ActionResult queuedActionResult = DequeueActionResult();

                // check if the queued action needs extra stuff beyond plyer input, like an action target
                if (queuedActionResult is NeedsTargetActionResult) {
                    // The game state switches to target selection; an auto-targeting action first
                    // tries to pick an enemy tile, and otherwise the mouse decides.
                    GameManager.instance.stateInputHandler.NeedTargetForActionAction();
                    NeedsTargetActionResult nrma = queuedActionResult as NeedsTargetActionResult;
                    Tile possibleAmbientTarget = null;
                    if (nrma.autoTargetEnemy && enemiesInView.Count > 0) {
                        // A living last target wins. Otherwise the closest enemy in line of fire
                        // by StdDistance is chosen, with Object-tier enemies considered only when
                        // no other enemy qualifies.
                        if (lastNPCTargeted != null) {
                            if (lastNPCTargeted.IsDead()) {
                                lastNPCTargeted = null;
                            } else {
                                possibleAmbientTarget = lastNPCTargeted.tile;
                            }
                        }
                        if (possibleAmbientTarget == null) {
                            float minDistance = int.MaxValue;
                            float atackAngleIfNotMeleeIsNotPossibleWillBeIgnored;
                            foreach (Entity entity in enemiesInView) {
                                if (entity != null
                                    && !entity.IsDead()
                                    && entity.entityTier.id != EntityTier.Id.Object
                                    && RangedAttackPossible(entity.tile, true, false, out atackAngleIfNotMeleeIsNotPossibleWillBeIgnored)) {
                                    float distance = Tile.StdDistance(entity.tile, tile);
                                    if (distance < minDistance) {
                                        possibleAmbientTarget = entity.tile;
                                        minDistance = distance;
                                    }
                                }
                            }
                            if (possibleAmbientTarget == null) {
                                foreach (Entity entity in enemiesInView) {
                                    if (entity != null
                                        && !entity.IsDead()
                                        && entity.entityTier.id == EntityTier.Id.Object
                                        && RangedAttackPossible(entity.tile, true, false, out atackAngleIfNotMeleeIsNotPossibleWillBeIgnored)) {
                                        float distance = Tile.StdDistance(entity.tile, tile);
                                        if (distance < minDistance) {
                                            possibleAmbientTarget = entity.tile;
                                            minDistance = distance;
                                        }
                                    }
                                }
                            }
                        }

                        if (possibleAmbientTarget != null) {
                            SetTargetTile(possibleAmbientTarget);
                            this.actionThatNeedsTarget = queuedActionResult as NeedsTargetActionResult;
                        }
                    }

                    // With no auto-target, the tile under the mouse is used whenever it is on the
                    // grid and marks the targeting as mouse-started; the fallback tile (mouse tile
                    // if the mouse moved, else the player's tile) is used only when the mouse is
                    // off the grid.
                    if (possibleAmbientTarget == null) {
                        if (MouseValue.MousePositionChanged()) {
                            possibleAmbientTarget = Tile.GetFromScreenPoint(MouseValue.mousePixelPosition);    
                        }
                        if(possibleAmbientTarget == null) {
                            possibleAmbientTarget = this.tile;
                        }

                        Tile newTileAssignedFromMouse = Tile.GetFromScreenPoint(MouseValue.mousePixelPosition);
                        if (newTileAssignedFromMouse != null) {                           
                            SetTargetTile(newTileAssignedFromMouse);
                            justStartedTargetingAction = true;
                        }
                        else {
                            SetTargetTile(possibleAmbientTarget);
                        }
                        
                        this.actionThatNeedsTarget = queuedActionResult as NeedsTargetActionResult;
                    }                   
                }

                // The UI callback of the targeted action runs once per target change, and
                // targetChanged is cleared so it does not repeat.
                if (this.actionThatNeedsTarget != null && targetChanged) {
                    targetChanged = false;
                    if (actionThatNeedsTarget.UITargetingCallBack != null) {
                        actionThatNeedsTarget.UITargetingCallBack();
                    }
                }

                //handle the closure and continuos handling of a continus action
                if (isDoingContinousAction && this.ExecuteContinousAction!=null) {

                    //check for cant take action results, and stop ending actions if we cant handle them automatically
                    if(queuedActionResult == null || !queuedActionResult.couldTakeAction || !CanDoAutomaticAction()
                        || queuedActionResult.source != continuesActionType) {
                        // The continuous action ends on a missing or failed result, when automatic
                        // action is no longer allowed, or when the result's source is not the
                        // expected type, for example a Kick while resting.
                        this.StopContinuesAction();
                    }
                    //safe to asume that only positive results are movement types
                    else if(GetAmountOfActionResultsQueued()== 0){
                        // The next repetition is queued only when the queue is empty, so the
                        // continuous action produces at most one result per turn.
                        this.ExecuteContinousAction();
                    }
                }

                // A pending encounter loads after the turn's action: the walk path is dropped and
                // the player is moved to the tile the encounter returns.
                if(encounterToLoad!=null) {
                    mouseWalkPath = null;
                    Tile transportTile = EncountersManager.LoadEncounter(this, encounterToLoad);
                    this.tile = transportTile;
                    this.encounterToLoad = null;
                }

                return queuedActionResult.energyUsed;
            }
            // With no queued result, the energy of ActionResult.NoAction is returned.
            return ActionResult.NoAction.energyUsed;
        }
        return returnValue;
    }

    /// <summary>
    /// Logs the energy spent by an action, leaving out waits and every movement type; a null action
    /// type with positive energy is logged too.
    /// </summary>
    private void LogEnergyUsed(int energySpend, ActionType at) {
        string message = string.Empty;
        if (energySpend > 0 && (at == null ||
                (at != ActionType.Wait
                && at != ActionType.MoveDown
                && at != ActionType.MoveTo
                && at != ActionType.MoveUp
                && at != ActionType.MoveRight
                && at != ActionType.MoveLeft
                && at != ActionType.MoveDownLeft
                && at != ActionType.MoveDownRight
                && at != ActionType.MoveUpLeft
                && at != ActionType.MoveUpRight
                && at != ActionType.MovementType
                ))) {
            message = LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_ENERGY_SPEND) + energySpend.ToString() + " " + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_ENERGY);
            GameManager.instance.gameLog.AddLogEntry(message, this, Color.yellow);
        }
    }

    /// <summary>
    /// Shows the target square with the cursor manager's current target sprite and raises
    /// targetChanged so TakeAction calls the action's UI callback.
    /// </summary>
    private void SetTargetTile(Tile t) {
        t.targetSquare.SetActive(true);
        t.targetSquare.GetComponent<SpriteRenderer>().sprite = GameManager.instance.cursorManager.GetCurrentTargetSprite();
        targetedTile = t;
        targetChanged = true;
    }

    /// <summary>
    /// Second phase: the target must be within one tile by EightSideDistance and must not be the
    /// player's own tile. The first phase queues a one-radius request, so a keyboard direction
    /// picks the neighbouring tile and confirms at once.
    /// </summary>
    public void ChangeDoorStateAction() {
        if(this.actionThatNeedsTarget != null) {
            
            if(Tile.EightSideDistance(targetedTile, tile) > 1) {
                uiDynamicWorldTextGroup.GenericInform(I18N_CANT_USE_DOOR_SO_FAR);
            } else if(tile == targetedTile) {
                uiDynamicWorldTextGroup.GenericInform(I18N_CANT_USE_DOOR_ON_SELF);
            } else {
                ChangeDoorState(targetedTile);
            }

            // After the attempt, the target goes back to the player's tile and the pending action
            // is cleared, whatever the outcome.
            targetedTile = tile;
            this.actionThatNeedsTarget = null;

        } else {
            EnqueueResult(new NeedsTargetActionResult(true, -1, ActionType.ChangeDoorState, ChangeDoorStateAction).AndIsOneRadiusAction());
        }
    }

    /// <summary>
    /// A closed or locked door gets an open attempt and any other door is closed; a tile without a
    /// door does nothing and queues no result.
    /// </summary>
    public void ChangeDoorState(Tile t) {
        Door door = t.door;

        if (door != null) {
            if (door.IsClosedOrLocked()) {
                TryToOpenDoor(door);
            } else {
                TryToCloseDoor(door);
            }
        }
    }

    /// <summary>
    /// Same two-phase flow as the door action: the kick must be within one tile, and the target is
    /// reset to the player's tile afterwards.
    /// </summary>
    public void KickAction() {
        if (this.actionThatNeedsTarget != null) {
                        
            if (targetedTile == null) {
                Debug.LogError("Tile targeted is null!");
            } else if (Tile.EightSideDistance(targetedTile, tile) > 1) {
                uiDynamicWorldTextGroup.GenericInform(I18N_CANT_KICK_SO_FAR);
            } else {
                DoKick(targetedTile);
            }

            targetedTile = tile;
            this.actionThatNeedsTarget = null;

        } else {

            EnqueueResult(new NeedsTargetActionResult(true, -1, ActionType.Kick, KickAction).AndIsOneRadiusAction());
        }
    }

    /// <summary>
    /// The kick is applied to the tile first, then a result with the kick's base energy cost is
    /// queued.
    /// </summary>
    public void DoKick(Tile target) {
        target.KickByEntity(this);     

        ActionResult actionResult = new ActionResult(this);
        actionResult.source = ActionType.Kick;
        actionResult.energyUsed = ActionType.Kick.baseEnergyCost;
        actionResult.couldTakeAction = true;
        EnqueueResult(actionResult);
    }

    /// <summary>
    /// Refused on the world map and silently ignored without a ranged weapon or staff; a ranged
    /// weapon takes precedence over a staff in both phases.
    /// </summary>
    public void ThrowAction() {
        if (GameManager.instance.GetCurrentLevel().IsWorldMap()) {
            uiDynamicWorldTextGroup.GenericInform(I18N_CANT_DO_THAT_IN_WM);
        } else if (currentlyEquiped.HasRangedWeaponsEquiped() || currentlyEquiped.HasStaffEquiped()) {
            if (this.actionThatNeedsTarget != null) {
                if (targetedTile == null) {
                    Debug.LogWarning("Tile targeted is null!");
                } else if (currentlyEquiped.HasRangedWeaponsEquiped()) {
                    RangeAttack(targetedTile, 1f);
                } else if (currentlyEquiped.HasStaffEquiped()) {
                    StaffAttack(targetedTile, 1f);
                }

                targetedTile = tile;
                this.actionThatNeedsTarget = null;
            } else {
                targetedTile = tile;
                GameManager.instance.cursorManager.SetCurrentTargetType(CursorManager.TargetType.Ranged);
                NeedsTargetActionResult throwActionResult = null;
                if (currentlyEquiped.HasRangedWeaponsEquiped()) {
                    throwActionResult = new NeedsTargetActionResult(true, -1, ActionType.RangedAttack, ThrowAction);
                } else if (currentlyEquiped.HasStaffEquiped()) {
                    throwActionResult = new NeedsTargetActionResult(true, -1, ActionType.StaffAttack, ThrowAction);
                }

                if (throwActionResult != null) {
                    // Auto-targeting is limited to the equipped weapon's range.
                    throwActionResult.SetAutoTargetEnemy(currentlyEquiped.GetIHasRange().GetRange(this));
                    EnqueueResult(throwActionResult);
                }
            }
        }
    }

    /// <summary>
    /// Two-phase look: the first call sets the look cursor and queues the request, and the second
    /// describes the targeted tile.
    /// </summary>
    public void LookAction() {
        if (this.actionThatNeedsTarget != null) {
            if (targetedTile == null) {
                Debug.LogError("Tile targeted is null!");
            } else {
                LookAtTile(targetedTile);
            }

            targetedTile = tile;
            this.actionThatNeedsTarget = null;
        } else {
            targetedTile = tile;
            GameManager.instance.cursorManager.SetCurrentTargetType(CursorManager.TargetType.LookTarget);
            EnqueueResult(new NeedsTargetActionResult(true, -1, ActionType.Look, LookAction));
        }
    }

    public void SwapPosition() {
        // When called from the contextual tile menu, the request phase is skipped and targetedTile
        // is used as it stands.
        if (this.actionThatNeedsTarget != null || isInContextualMenu) {
            if (targetedTile == null) {
                Debug.LogError("Tile targeted is null!");
            } else if (!targetedTile.HasEntity() || targetedTile.entity.IsEnemy(this)) {
                uiDynamicWorldTextGroup.GenericInform(I18N_NEED_TO_SWAP_WITH_FRIENDLY_CHARACTER);
            } else if (Tile.EightSideDistance(tile, targetedTile) != 1) {
                uiDynamicWorldTextGroup.GenericInform(I18N_NEED_TO_BE_AT_ONE_TILE_TO_SWAP);
            } else {
                Entity swappedEntity = targetedTile.entity;
                SwapWith(swappedEntity);
                ActionResult playerActionResult = new ActionResult(true, ActionType.SwapPosition.baseEnergyCost, ActionType.SwapPosition);
                ActionResult swappedEntityActionResult = new ActionResult(true, ActionType.SwapPosition.baseEnergyCost, ActionType.SwapPosition);
                UpdateLoS();
                EnqueueResult(playerActionResult);
                swappedEntity.EnqueueResult(swappedEntityActionResult);
            }

            targetedTile = tile;
            this.actionThatNeedsTarget = null;
        } else {
            targetedTile = tile;
            GameManager.instance.cursorManager.SetCurrentTargetType(CursorManager.TargetType.SwapPosition);
            EnqueueResult(new NeedsTargetActionResult(true, -1, ActionType.SwapPosition, SwapPosition));
        }
    }

    /// <summary>
    /// Writes the tile description to the game log, opens the log and queues a result with the
    /// look's energy cost.
    /// </summary>
    public void LookAtTile(Tile t) {
        GameManager.instance.gameLog.AddLookLogEntry(LookTileHelper.Describe(this, t));
        GameManager.instance.gameLog.ShowLog();
        EnqueueResult(new ActionResult(true, ActionType.Look.baseEnergyCost, ActionType.Look));
    }

    public void UseToolAction() {
        Tool tool = currentlyEquiped.GetTool();
        UseToolAction(tool);
    }

    /// <summary>
    /// Only tools that need a target are handled; a use range of exactly 1 to 1 makes it a
    /// one-radius action, so the keyboard confirms at once on a neighbour.
    /// </summary>
    public void UseToolAction(Tool tool) {
        if (tool != null && tool is NeedsTargetItem) {
            if (this.actionThatNeedsTarget != null) {
                UseToolAction(tool, targetedTile);
            } else {
                // The callback is the overload without parameters, so the second phase looks up
                // the equipped tool again.
                NeedsTargetActionResult useToolActionResult = new NeedsTargetActionResult(true, -1, ActionType.UseTool, UseToolAction);
                Range useRange = (tool as NeedsTargetItem).GetMinMaxUseRange();
                if (useRange.from == 1 && useRange.to == 1) {
                    useToolActionResult.AndIsOneRadiusAction();
                }
                EnqueueResult(useToolActionResult);
            }
        }
    }

    /// <summary>
    /// The tool's result is queued even when it failed, but line of sight refreshes only after a
    /// success.
    /// </summary>
    public void UseToolAction(Tool tool, Tile targetTile) {
        ActionResult actionResult = tool.UseItem(this, tile, targetTile);
        targetedTile = tile;
        this.actionThatNeedsTarget = null;
        if (actionResult.couldTakeAction) {
            UpdateLoS();
        }
        EnqueueResult(actionResult);
    }

    /// <summary>
    /// Starts continuous mode without a repeat method; the next directional move stores itself in
    /// ExecuteContinousAction, and TakeAction repeats it from then on.
    /// </summary>
    public void ContinousAction() {
        isDoingContinousAction = true;
        ExecuteContinousAction = null;
        EnqueueResult(new ActionResult(true, ActionType.ContinuousMove.baseEnergyCost, ActionType.ContinuousMove));
        uiTopGameGUI.currentStatusEffects.InformAboutToDoContinusMove();
    }

    /// <summary>
    /// Calling Rest while any continuous action runs stops it; otherwise resting is refused on the
    /// world map and with living non-object enemies in view.
    /// </summary>
    public void Rest() {
        Level currentLevel = GameManager.instance.GetCurrentLevel();
        if (isDoingContinousAction) {
            StopContinuesAction();
        } else if (currentLevel.GetCorrespondingLevelMetaInfo() == LevelMetaInfo.WORLD_MAP) {
            uiDynamicWorldTextGroup.GenericInform(I18N_RESTING_NOT_ALLOWED_IN_WM);
        } else if (enemiesInView != null
            && enemiesInView.FindAll((e) => { return e != null && e.entityTier != EntityTier.Object && !e.IsDead(); }).Count > 0) {
            uiDynamicWorldTextGroup.GenericInform(I18N_ENEMIES_NEAR_BY);
        } else if (currentLevel.IsEventfullLevel()
            && ((currentLevel.GetEventFullLevelType() == BaseEventfullLevelConfiguration.Type.NoNaturalHPRegenerationLevel && mana >= maxMana) ||
                (currentLevel.GetEventFullLevelType() == BaseEventfullLevelConfiguration.Type.NoNaturalManaRegenerationLevel && hitPoints >= maxHitPoints))) {
            // On levels without natural HP regeneration, resting is pointless once mana is full,
            // and on levels without natural mana regeneration once HP is full.
            uiDynamicWorldTextGroup.GenericInform(I18N_NO_POINT_IN_RESTING_HERE);
        } else {
            // Rest is a continuous Wait: the icon shows, the scheduler is told, and the first
            // WaitAction runs right away.
            restIconGO.SetActive(true);
            isDoingContinousAction = true;
            ExecuteContinousAction = WaitAction;
            continuesActionType = ActionType.Wait;
            GameManager.instance.entityScheduler.PlayerResting();
            WaitAction();
        }
    }

    /// <summary>
    /// Food drops only while above zero. The drop is energy × food per energy × all consumption
    /// multipliers; for example 100 energy at 0.01 food per energy with a difficulty multiplier of
    /// 0.8 and all others at 1 lowers food by 0.8, silently.
    /// </summary>
    protected override void UpdateFoodLevel(int energyConsumption, float foodConsumptionModifier) {
        if (currentFoodLevel > 0) {
            foodConsumptionModifier *= this.difficulty.GetFoodConsumptionModifier();
            // Only the stronger hunger enhancement applies when both are active.
            if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.LessHungerII)) {
                foodConsumptionModifier *= (SoulEnhancement.GetById(SoulEnhancement.Id.LessHungerII) as LessHungerEnhancement).hungerMultiplier;
            } else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.LessHungerI)) {
                foodConsumptionModifier *= (SoulEnhancement.GetById(SoulEnhancement.Id.LessHungerI) as LessHungerEnhancement).hungerMultiplier;
            }
            // Fixed modifiers give the starting multiplier; each temporal food modifier and each
            // item's food modifiers multiply onto it.
            float fixedModifierFoodConsumption = ModifiersUtils.GetValueToMultiply(this,
                this.GetFixedModifiers(FixedModifierType.FoodConsumptionChange));
            
            if (HasTemporalModifier(TemporalModifierType.ChangeFoodConsumption)) {
                Dictionary<ModifierId, ITemporalModifier>.Enumerator foodConsumptionModifiers = 
                    this.GetTemporalModifiersByType(TemporalModifierType.ChangeFoodConsumption).GetEnumerator();
                while (foodConsumptionModifiers.MoveNext()) {
                    ITemporalModifier temporalModifier = foodConsumptionModifiers.Current.Value;
                    if (temporalModifier is IChangeFoodConsumption) {
                        fixedModifierFoodConsumption *= (temporalModifier as IChangeFoodConsumption).GetFoodConsumptionMultiplicativeModifier();
                    } else {
                        Debug.LogError("Evey modifier here should be of type IChangeFoodConsumption");
                    }
                }
            }

            Dictionary<int,Dictionary<ModifierType, HashSet<IModifier>>>.Enumerator itemModifiers = itemModifiersByItemUniqueIdAndType.GetEnumerator();
            while (itemModifiers.MoveNext()) {
                Dictionary<ModifierType, HashSet<IModifier>> set = itemModifiers.Current.Value;
                if (set != null && set.ContainsKey(TemporalModifierType.ChangeFoodConsumption)) {
                    fixedModifierFoodConsumption *= ModifiersUtils.GetValueToMultiply(this, set[TemporalModifierType.ChangeFoodConsumption]);
                }
            }

            ChangeFoodLevel(-energyConsumption * race.metabolism.GetFoodPerEnergyConcumption() * fixedModifierFoodConsumption * foodConsumptionModifier, true);
        }
    }

    public override float GetCurrentFoodLevel() {
        return currentFoodLevel;
    }

    public override float GetCurrentHealthinessAmount() {
        return currentHealthinessAmount;
    }

    /// <summary>
    /// Sets food directly and adds the status for any level other than Satiated; earlier hunger
    /// statuses are not removed here.
    /// </summary>
    protected void SetFoodLevel(float foodLevel) {
        this.currentFoodLevel = foodLevel;
        Metabolism.HungerLevel hungerLevel = race.metabolism.GetCurrentHungryLevel(foodLevel);
        if (hungerLevel != Metabolism.HungerLevel.Satiated) {
            this.AddStatusEffect(Metabolism.TranslateHungryLevelToStatusEffect(hungerLevel));
        }
    }

    /// <summary>
    /// An amount below 0.5 is replaced by the UnHealthy level's top value plus 100; the status for
    /// the resulting level is then added.
    /// </summary>
    protected void SetHealthinessLevel(float healthinessLevel) {
        if(healthinessLevel < 0.5f) {
            this.currentHealthinessAmount = HealthinessLevel.GetMaximumHealthinessValueForHealthinessLevel(HealthinessLevel.Id.UnHealthy) + 100;
        } else {
            this.currentHealthinessAmount = healthinessLevel;
        }
        HealthinessLevel.Id hlId = HealthinessLevel.GetCurrentHealthinessLevel(currentHealthinessAmount);
        AddStatusEffect(HealthinessLevel.TranslateHealtinessLevelToStatusEffect(hlId), true);
    }

    /// <summary>
    /// Healthiness changes by an amount chosen from the current hunger and healthiness levels,
    /// clamped between 1 and the ExtremelyHealthy maximum; for example an amount of 1 with a change
    /// of -5 stays at 1.
    /// </summary>
    private void UpdateHealthinessLevel() {
        Metabolism.HungerLevel hungerLevel = race.metabolism.GetCurrentHungryLevel(currentFoodLevel);
        float healthValueChange = HealthinessLevel.GetHealthinessValueChangeForHungryLevel(hungerLevel, HealthinessLevel.GetCurrentHealthinessLevel(currentHealthinessAmount));
        currentHealthinessAmount = Mathf.Max(1, Mathf.Min(HealthinessLevel.GetMaximumHealthinessValueForHealthinessLevel(HealthinessLevel.Id.ExtremelyHealthy), healthValueChange + currentHealthinessAmount));
        // All four healthiness statuses are removed before the current one is added, so at most
        // one of them remains.
        RemoveStatusEffect(StatusEffect.Id.Healthy);
        RemoveStatusEffect(StatusEffect.Id.UnHealthy);
        RemoveStatusEffect(StatusEffect.Id.VeryHealthy);
        RemoveStatusEffect(StatusEffect.Id.ExtremelyHealthy);
        HealthinessLevel.Id hlId = HealthinessLevel.GetCurrentHealthinessLevel(currentHealthinessAmount);
        AddStatusEffect(HealthinessLevel.TranslateHealtinessLevelToStatusEffect(hlId), true);
    }

    /// <summary>
    /// The hunger level is compared before and after the change; on a change the old status is
    /// swapped for the new one, and Satiated has no status.
    /// </summary>
    public override void ChangeFoodLevel(float foodLevelChange, bool noMessage) {
        Metabolism.HungerLevel previousHungryLevel = race.metabolism.GetCurrentHungryLevel(currentFoodLevel);
        currentFoodLevel += foodLevelChange;

        if (!noMessage) {
            // The message shows the change as a share of the Full level's maximum: +250 against a
            // maximum of 1000 reads as +25% followed by the satiation suffix.
            string message = (foodLevelChange>0 ? "+":string.Empty)+ TranslateUtils.FormatAsPercentage(foodLevelChange / race.metabolism.GetMaximumFoodValueForHungryLevel(Metabolism.HungerLevel.Full)) + " "
                + LanguageManager.Instance.GetTextValue(I18N_ADDED_NUTRITION_SUFIX);
            uiDynamicWorldTextGroup.GenericInformValue(message, ColorUtils.Purple);
        }

        Metabolism.HungerLevel newHungryLevel = race.metabolism.GetCurrentHungryLevel(currentFoodLevel);
        if (previousHungryLevel != newHungryLevel) {
            if (previousHungryLevel != Metabolism.HungerLevel.Satiated) {
                RemoveStatusEffect(Metabolism.TranslateHungryLevelToStatusEffect(previousHungryLevel));
            }
            if (newHungryLevel != Metabolism.HungerLevel.Satiated) {
                AddStatusEffect(Metabolism.TranslateHungryLevelToStatusEffect(newHungryLevel));
                if (!noMessage) {
                    // The message key is built by appending the hunger level's name to the prefix;
                    // leaving a level uses the previous level's name with the other prefix.
                    string message = LanguageManager.Instance.GetTextValue(I18N_HUNGER_LVL_IS + newHungryLevel);
                    uiDynamicWorldTextGroup.TimedGenericInformValue(message, 0.5f);
                }
            } else {
                if (!noMessage) {
                    string message = LanguageManager.Instance.GetTextValue(I18N_HUNGER_LVL_IS_NOT + previousHungryLevel);
                    uiDynamicWorldTextGroup.TimedGenericInformValue(message, 0.5f);
                }
            }
        }

        GameManager.instance.tutorialManager.PlayTutorialIfNeeded(this, TutorialManager.StepId.FOOD);
    }

    public bool IsHungry() {
        Metabolism.HungerLevel hungerLevelNow = race.metabolism.GetCurrentHungryLevel(currentFoodLevel);
        return IsHungry(hungerLevelNow);
    }

    /// <summary>
    /// Hungry and Empty count as hungry.
    /// </summary>
    public bool IsHungry(Metabolism.HungerLevel currentHungerLevel) {
        return currentHungerLevel == Metabolism.HungerLevel.Hungry || currentHungerLevel == Metabolism.HungerLevel.Empty;
    }

    public bool HasHungryLevel(Metabolism.HungerLevel hungerLevel) {
        Metabolism.HungerLevel currentHungerLevel = GetCurrentHungerLevel();
        return hungerLevel == currentHungerLevel;
    }

    public Metabolism.HungerLevel GetCurrentHungerLevel() {
        return race.metabolism.GetCurrentHungryLevel(currentFoodLevel);
    }

    public void AddQuest(BaseQuest quest) {
        AddQuest(quest, true, true);
    }

    /// <summary>
    /// Searches unfinished quests first, then finished ones, and returns the first quest of that
    /// type, or null.
    /// </summary>
    public BaseQuest GetQuestByType(BaseQuest.QuestType questType) {
        foreach (BaseQuest bq in this.unfinishedQuests.Values) {
            if (bq.GetQuestType().Equals(questType)) {
                return bq;
            }
        }

        foreach (BaseQuest bq in this.finishedQuests.Values) {
            if (bq.GetQuestType().Equals(questType)) {
                return bq;
            }
        }

        return null;
    }

    /// <summary>
    /// Adding a quest whose unique id is already in unfinishedQuests throws from Dictionary.Add.
    /// </summary>
    public void AddQuest(BaseQuest quest, bool showDynamicText, bool showQuest) {
        if (showDynamicText) {
            uiDynamicWorldTextGroup.GenericInform(I18N_NEW_QUEST);
        }
        this.unfinishedQuests.Add(quest.GetUniqueId(), quest);
        if (showQuest) {
            GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
            GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
        }
    }

    public bool HasQuest(BaseQuest.QuestType questType) {

        foreach (BaseQuest bq in this.unfinishedQuests.Values) {
            if (bq.GetQuestType().Equals(questType)) {
                return true;
            }
        }

        foreach (BaseQuest bq in this.finishedQuests.Values) {
            if (bq.GetQuestType().Equals(questType)) {               
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Moves the quest between dictionaries by unique id; Add throws if the id is already among the
    /// finished quests.
    /// </summary>
    private void InformQuestCompleted(BaseQuest quest) {
        unfinishedQuests.Remove(quest.GetUniqueId());
        finishedQuests.Add(quest.GetUniqueId(),quest);
    }

    /// <summary>
    /// Completed quests are collected first and moved afterwards, because a Dictionary cannot be
    /// changed while its values are being enumerated.
    /// </summary>
    public void CheckQuestsCompletitionOnTick() {
        questsJustCompletedCache.Clear();

        foreach (BaseQuest quest in this.unfinishedQuests.Values) {
            if (quest.CheckAndAward(this)) {
                questsJustCompletedCache.Add(quest);
            }
        }

        foreach (BaseQuest quest in questsJustCompletedCache) {
            InformQuestCompleted(quest);
        }
    }

    public override string Describe(Entity actor) {
        // Picks one of the description texts at random by appending 0 to 6 to the key prefix.
        return LanguageManager.Instance.GetTextValue(I18N_DESCRIBE_PLAYER + UnityEngine.Random.Range(0, NUM_PLAYER_DESCRIPTIONS));
    }

    /// <summary>
    /// Player fields are written on top of what FillJson stores for every entity; quests are stored
    /// through their own JSON forms in two sets.
    /// </summary>
    public JsonEntity GetJson() {
        JsonPlayer json = new JsonPlayer();
        this.FillJson(json);
        json.genderId = this.gender.id;
        json.birthDay = this.birthDay;
        json.birthMonth = this.birthMonth;
        json.age = this.age;
        json.height = this.height;
        json.characterWeight = this.characterWeight;
        json.difficulty = this.difficulty.id;

        json.raceId = this.race.id;
        json.currentFoodLevel = this.currentFoodLevel;
        json.currentHealthinessLevel = this.currentHealthinessAmount;
        json.classId = this.entityClass.id;     
        json.soulPointsAcomulated = this.soulPointsAcomulated;
        json.killedInsectoidQueen = this.killedInsectoidQueen;
        json.unfinishedQuests = new HashSet<ISmartJson<BaseQuest>>();
        json.finishedQuests = new HashSet<ISmartJson<BaseQuest>>();
        foreach (BaseQuest quest in unfinishedQuests.Values) {          
            json.unfinishedQuests.Add(quest.GetJson());
        }
        foreach (BaseQuest quest in finishedQuests.Values) {
            json.finishedQuests.Add(quest.GetJson());
        }

        // Each action bar is written with its index and one slot per button, storing the button's
        // usableMappedId; a failing bar or slot is logged and skipped.
        UIActionBar[] actionBars = GameManager.instance.actionBars;
        json.actionBars = new List<JsonActionBar>();

        for (int abi = 0; abi < actionBars.Length; abi++) {
            try {
                json.actionBars.Add(new JsonActionBar());
                json.actionBars[abi].actionBarIndex = abi;
                json.actionBars[abi].jsonActionBarSlots = new List<JsonActionBarSlot>();
            } catch(Exception exc) {
                Debug.LogError(exc);
            }

            for (int j = 0; j < actionBars[abi].actionButtons.Length; j++) {

                try {
                    JsonActionBarSlot jsonActionBarSlot = new JsonActionBarSlot();
                    jsonActionBarSlot.position = j;
                    jsonActionBarSlot.usableMappedId = actionBars[abi].actionButtons[j].usableMappedId;
                    json.actionBars[abi].jsonActionBarSlots.Add(jsonActionBarSlot);
                } catch (Exception exc) {
                    Debug.LogError(exc);
                }
            }
        }      

        return json;
    }

    /// <summary>
    /// Messages are silenced for the whole load and resumed near the end, so restoring food, weight
    /// and statuses shows no text.
    /// </summary>
    public override void FillFromJson(JsonEntity json) {
        this.uiDynamicWorldTextGroup.IgnoreMessages();
        JsonPlayer jsonp = json as JsonPlayer;
        Tile landingTile = null;
        // Saved coordinates outside the tile grid fall back to the centre: a grid of 80 by 60
        // places the player on tile [40][30] and writes those coordinates back.
        try {
            landingTile = GameManager.instance.GetCurrentLevel().tiles[jsonp.x][jsonp.y];
        }catch(IndexOutOfRangeException exc) {
            int maxDim = GameManager.instance.GetCurrentLevel().tiles.Length;
            int maxDim2 = GameManager.instance.GetCurrentLevel().tiles[0].Length;
            Debug.LogError("Player (" + jsonp.x + "," + jsonp.y + ") was instantiated outside of level bounds[ "+maxDim+", " + maxDim2 +"]. Putting in the middle.\nStack:\n\n "+exc);
            landingTile = GameManager.instance.GetCurrentLevel().tiles[maxDim/2][maxDim2/2];
            jsonp.x = maxDim / 2;
            jsonp.y = maxDim2 / 2;
            }

        GameManager.instance.playerGO.transform.position = new Vector3(landingTile.transform.position.x, landingTile.transform.position.y, 0);
        this.transform.position = GameManager.instance.playerGO.transform.position;
        this.tile = landingTile;

        SetUp();

        // Saved equipment is filled after the owner is set, and before race and class are
        // restored.
        if (this.currentlyEquiped == null) {
            this.currentlyEquiped = new CurrentlyEquiped();
        }


        this.currentlyEquiped.SetOwner(this);

        this.currentlyEquiped.FillFromJson(jsonp.currentlyEquiped);

        // Race, food, healthiness, class, gender and difficulty are restored before
        // base.FillFromJson, and hit sounds need both race and gender.
        this.race = Race.GetById(jsonp.raceId);
        SetFoodLevel(jsonp.currentFoodLevel);
        SetHealthinessLevel(jsonp.currentHealthinessLevel);
        this.entityClass = EntityClass.GetByClassType(jsonp.classId);
        this.gender = Gender.ById(jsonp.genderId);
        this.difficulty = Difficulty.ById(jsonp.difficulty);
        
        getsHitSounds = race.GetGotHitSounds(gender.id);
       
        base.FillFromJson(json);

        this.birthDay = jsonp.birthDay;
        this.birthMonth = jsonp.birthMonth;
        this.age = jsonp.age;
        this.height = jsonp.height;
        this.characterWeight = jsonp.characterWeight;

        // A birth day of 0 means the profile fields are missing, so month, day, age, height and
        // weight are generated as for a new character.
        if (this.birthDay == 0) {
            this.birthMonth = GameManager.instance.campaign.RandomizeMonth();
            this.birthDay = GameManager.instance.campaign.RandomizeDay(this.birthMonth);
            this.age = this.race.GetRandomizedStartingAge();
            this.height = this.race.GetRandomizedStartingHeight();
            this.characterWeight = this.race.GetRandomizedStartingWeight();
        }

        // read from Json ActionBars structure

        HashSet<int> usableMappedIdTraversed = new HashSet<int>();
        // The id map is rebuilt from scratch on every load.
        usablesByMappedId = new Dictionary<int, IUsable>();

        if (jsonp.actionBars == null) {
            //new structure to read was not used
            BackwardCompatibilityActionBarFill();
        } else {
            // new structure to read was used

            //1. Read all mapped Ids from Json PC file
            for (int abi = 0; abi < jsonp.actionBars.Count; abi++) {
                for (int j = 0; j < jsonp.actionBars[abi].jsonActionBarSlots.Count; j++) {
                    try {
                        usableMappedIdTraversed.Add(jsonp.actionBars[abi].jsonActionBarSlots[j].usableMappedId);
                    } catch (Exception exc) {
                        Debug.LogError(exc);
                    }
                }
            }

            // Usables are looked up in order: talents, inventory items, equipment, spells. Only
            // ids that appear in a saved slot are mapped, and the first usable found for an id
            // wins.
            int id = 0;
            //2. Fill corresponding usableByMappedId by traversing all possible places
            //2.1 Talents
            foreach (IUsable iu in currentActiveTalents.Values) {
                id = iu.GetUsableMappedId();
                if (usableMappedIdTraversed.Contains(id) && !usablesByMappedId.ContainsKey(id)) {
                    usablesByMappedId.Add(id, iu);
                }
            }

            //2.2 Items
            foreach (Dictionary<int, Item> d in items.Values) {
                foreach (Item it in d.Values) {
                    if (it is IUsable && items[it].Count > 0) {//This second condition is present due to when potions are used, this dictionaries still have
                                                               //the potion registered, but no longer present on the inventory.
                        IUsable iu = it as IUsable;
                        id = iu.GetUsableMappedId();
                        if (usableMappedIdTraversed.Contains(id) && !usablesByMappedId.ContainsKey(id)) {
                            usablesByMappedId.Add(id, iu);
                        }
                    }
                }
            }

            //2.3 Equipment
            foreach (Item it in currentlyEquiped.currentlyEquiped.Values) {
                if (it is IUsable) {
                    IUsable iu = it as IUsable;
                    id = iu.GetUsableMappedId();
                    if (usableMappedIdTraversed.Contains(id) && !usablesByMappedId.ContainsKey(id)) {
                        usablesByMappedId.Add(id, iu);
                    }
                }
            }

            //2.4 Spells
            foreach (Spell iu in knownSpells) {
                id = iu.GetUsableMappedId();
                if (usableMappedIdTraversed.Contains(id) && !usablesByMappedId.ContainsKey(id)) {
                    usablesByMappedId.Add(id, iu);
                }
            }

            //3. Assign usables in place using usableByMappedId
            for (int abi = 0; abi < jsonp.actionBars.Count; abi++) {
                for (int j = 0; j < jsonp.actionBars[abi].jsonActionBarSlots.Count; j++) {
                    int usableMappedIdRead = 0;
                    try {
                        usableMappedIdRead = jsonp.actionBars[abi].jsonActionBarSlots[j].usableMappedId;
                        // Slots with id 0 or below are left empty; an id with no usable throws a
                        // KeyNotFoundException, which is logged so the remaining slots still load.
                        if (usableMappedIdRead > 0) {
                            IUsable iu = usablesByMappedId[usableMappedIdRead];
                            GameManager.instance.GetActionBar(abi).MapUsable(iu, jsonp.actionBars[abi].jsonActionBarSlots[j].position);
                        }
                    } catch (Exception exc) {
                        Debug.LogError("usableMappignID: " + usableMappedIdRead + "\n\n" + exc);
                    }
                }
            }
        }


        Dictionary<BodyPart, Item> equipedItems = this.currentlyEquiped.currentlyEquiped;

        // Each equipped item is rendered on its body part.
        foreach (BodyPart bp in equipedItems.Keys) {
            bodyHandler.Render(equipedItems[bp], bp);
        }

        this.killedInsectoidQueen = jsonp.killedInsectoidQueen;
        // The loaded data is kept, and newCharacter is cleared below so Start takes the
        // loaded-game path.
        this.playerLoadedData = jsonp;
        GameManager.instance.GetCurrentLevel().InformNewEntity(landingTile, this);

        this.newCharacter = false;
        // Quests are replaced only when the save contains an unfinished-quest set; otherwise the
        // dictionaries created in Awake stay as they are.
        if(jsonp.unfinishedQuests!=null) {
            this.unfinishedQuests = new Dictionary<int, BaseQuest>();
            this.finishedQuests = new Dictionary<int, BaseQuest>();
            foreach (ISmartJson<BaseQuest> iq in jsonp.unfinishedQuests) {
                BaseQuest quest = iq.BuildOriginal();
                unfinishedQuests.Add(quest.GetUniqueId(), quest);
            }
            foreach (ISmartJson<BaseQuest> iq in jsonp.finishedQuests) {
                BaseQuest quest = iq.BuildOriginal();
                finishedQuests.Add(quest.GetUniqueId(), quest);
            }
        }
        this.soulPointsAcomulated = jsonp.soulPointsAcomulated;

        // Weight statuses are refreshed silently, and messages are resumed before the safety and
        // armour checks.
        UpdateWeightStatuseffectsSilent();

        this.uiDynamicWorldTextGroup.StopIgnoreMessages();

        this.CheckLocationSafety();
        this.CheckArmorMitigationStatusEffects();

        SetupDisplay();
    }

    /// <summary>
    /// Used for saves without the action-bar structure: the mapped id counter restarts at 1 and
    /// every usable is placed on bar 0 in the slots it lists itself; items and gear with no slot
    /// set are skipped.
    /// </summary>
    private void BackwardCompatibilityActionBarFill() {
        GameManager.instance.currentGameInfo.mappedUsableIdPointer = 1;
        //Talents
        foreach (IUsable ab in currentActiveTalents.Values) {
            foreach (int slotPosition in ab.GetActionBarSlotsUsed()) {
                GameManager.instance.GetActionBar(0).MapUsable(ab, slotPosition);
            }
        }

        //Items
        foreach (Item it in items.Keys) {
            if (it is IUsable && items[it].Count > 0) {//This second condition is present due to when potions are used, this dictionaries still have
                                                       //the potion registered, but no longer present on the inventory.
                IUsable iu = it as IUsable;
                HashSet<int> slotsUsedByUsable = iu.GetActionBarSlotsUsed();
                if (slotsUsedByUsable != null) {
                    foreach (int slotPosition in slotsUsedByUsable) {
                        GameManager.instance.GetActionBar(0).MapUsable(iu, slotPosition);
                    }
                }

            }
        }

        //Gear
        foreach (Item it in this.currentlyEquiped.currentlyEquiped.Values) {
            if (it is IUsable) {
                IUsable iu = it as IUsable;
                HashSet<int> slotsUsedByUsable = iu.GetActionBarSlotsUsed();
                if (slotsUsedByUsable != null) {
                    foreach (int slotPosition in slotsUsedByUsable) {
                        GameManager.instance.GetActionBar(0).MapUsable(iu, slotPosition);
                    }
                }
            }
        }

        //Spells
        foreach (Spell ab in knownSpells) {
            foreach (int slotPosition in ab.GetActionBarSlotsUsed()) {
                GameManager.instance.GetActionBar(0).MapUsable(ab, slotPosition);
            }
        }
    }

    /// <summary>
    /// The portrait is a 74×74 region at (32, 54) of the body sprite's texture, pivoted at its
    /// lower-left corner.
    /// </summary>
    private void SetupDisplay() {
        (this.bodyHandler as PlayerBodyRenderer).SetUpRendererByRaceAndClass(this.race, this.entityClass, this.gender);
        uiTopGameGUI.portrait.sprite = Sprite.Create(bodyHandler.bodyRenderer.sprite.texture, new Rect(32, 54, 74, 74), new Vector2(0, 0));
        this.currentlyEquiped.CheckSpecialUIAdjustments();
    }

    

    

    /// <summary>
    /// Returns the terrain energy multiplier for a world-map tile, and 1 elsewhere.
    /// </summary>
    public float ProcessWorldMapMoveIfNeeded(Tile t) {
        if (GameManager.instance.GetCurrentLevel().IsWorldMap()) {
            WorldMapTile lwmt = t as WorldMapTile;
            float energyUseTerrainPenalty = Formulas.GetEnergyUseTerrainPenalty(this, lwmt);
            return energyUseTerrainPenalty;
        }
        return 1f;
    }

    /// <summary>
    /// The exploration value is the movement base cost scaled by the terrain multiplier and
    /// rounded: a multiplier of 1.5 with a base cost of 100 gives 150. Off the world map there is
    /// no encounter.
    /// </summary>
    public Encounter ExploreIfWorldMap(Tile t, float energyUseTerrainPenalty) {
        if (GameManager.instance.GetCurrentLevel().IsWorldMap()) {
            WorldMapTile lwmt = t as WorldMapTile;            
            return lwmt.Explore(this, Mathf.RoundToInt(energyUseTerrainPenalty * ActionType.MovementType.baseEnergyCost));
        }
        return null;
    }

    /// <summary>
    /// At most 10% of max HP shows the very-low warning and at most 25% the low one; for example 20
    /// of 100 HP shows LOW, and 30 hides the warning.
    /// </summary>
    public void CheckLowHPWarning() {
        if (this.GetHPtoMaxHPRatio() <= 0.1) {
            GameManager.instance.uiHandler.lowHPUI.Enable(LowHP.Level.VERY_LOW);
            return;
        }

        if (this.GetHPtoMaxHPRatio() <= 0.25) {
            GameManager.instance.uiHandler.lowHPUI.Enable(LowHP.Level.LOW);
            return;
        }

        GameManager.instance.uiHandler.lowHPUI.Disable();
    }

    protected override void OnHPChange() {
        base.OnHPChange();
        this.CheckLowHPWarning();
    }

    #endregion

    #region Rest

    /// <summary>
    /// Rest in a Locked room is never interrupted; elsewhere, except on the ARENSAL level, a random
    /// roll under the safety-based chance causes an ambush and ends the rest.
    /// </summary>
    public void CheckRestingInterruptions() {
        if (this.locationSafety != Level.LocationSafety.Locked
            && UnityEngine.Random.value < Formulas.ChanceToInterruptRest(this, this.locationSafety)
            && GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo() != LevelMetaInfo.ARENSAL) {
            DoAmbushedWhileResting(this.locationSafety);
            StopContinuesAction();
        }
    }

    /// <summary>
    /// Threat rises by 5. Spawn tiles are the tiles within 4 of the player that have no obstruction
    /// and no locked door, shuffled; without such tiles the player only hears noises.
    /// </summary>
    private void DoAmbushedWhileResting(Level.LocationSafety locationSafety) {
        threat += 5f;
        LevelMetaInfo levelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
        if (locationSafety == Level.LocationSafety.Open) {
            int enemiesToSpawn = UnityEngine.Random.Range(1, 2);
            List<Tile> spawnTiles = new List<Tile>(Tile.GetAround(tile, 4, true));
            spawnTiles = spawnTiles.FindAll(t => !t.HasObstruction() && (!t.HasDoor() || !t.door.IsLocked()));
            CollectionUtils.Shuffle(spawnTiles);
            // The number of enemies to spawn is capped by the number of candidate tiles.
            enemiesToSpawn = Mathf.Min(enemiesToSpawn, spawnTiles.Count);
            if (enemiesToSpawn > 0) {
                for (int i = 0; i < enemiesToSpawn; i++) {
                    SpawnEnemyDuringRest(spawnTiles[i], levelMetaInfo);
                }
                uiDynamicWorldTextGroup.GenericInform(I18N_AMBUSHED_DURING_REST);
            } else {
                uiDynamicWorldTextGroup.GenericInform(I18N_SOME_NOISES_WOKE_YOU_UP);
            }
        } else {
            // Closed rooms get one enemy on the first shuffled tile.
            List<Tile> spawnTiles = new List<Tile>(Tile.GetAround(tile, 4, true));
            spawnTiles = spawnTiles.FindAll(t => !t.HasObstruction() && (!t.HasDoor() || !t.door.IsLocked()));
            CollectionUtils.Shuffle(spawnTiles);
            if (spawnTiles.Count > 0) {
                SpawnEnemyDuringRest(spawnTiles[0], levelMetaInfo);
                uiDynamicWorldTextGroup.GenericInform(I18N_AMBUSHED_DURING_REST);
            } else {
                uiDynamicWorldTextGroup.GenericInform(I18N_SOME_NOISES_WOKE_YOU_UP);
            }
        }
    }

    /// <summary>
    /// A closed or locked door on the spawn tile is forced open, the new enemy targets the player,
    /// and it is destroyed if the tile refuses it.
    /// </summary>
    private void SpawnEnemyDuringRest(Tile location, LevelMetaInfo levelMetaInfo) {
        if (location.HasDoor() && location.door.IsClosedOrLocked()) {
            location.door.ForceOpenDoor();
        }

        NPC enemy = GameManager.instance.eg.CreateNewEnemy(levelMetaInfo, 1, GameManager.instance.GetCurrentLevel().IsEventfullLevel());
        if (enemy != null) {
            enemy.currentTarget = this;
            if (!location.AddEntity(enemy)) {
                Destroy(enemy.gameObject);
            }
        }
    }

    private void DoRobedWhileResting(Level.LocationSafety locationSafety) {
        float robbedRatio = 0f;
        if (locationSafety == Level.LocationSafety.Open) {
            robbedRatio = UnityEngine.Random.Range(0.3f, 0.6f);
        } else if (locationSafety == Level.LocationSafety.Closed) {
            robbedRatio = UnityEngine.Random.Range(0.1f, 0.2f);
        }

        int robbedGold = Mathf.RoundToInt(gold * robbedRatio);
        gold -= robbedGold;
        if (robbedGold > 0) {
            string message = LanguageManager.Instance.GetTextValue(I18N_ROBBED_DURING_REST) + robbedGold
                + LanguageManager.Instance.GetTextValue(I18N_ROBBED_DURING_REST_SUFIX);
            uiDynamicWorldTextGroup.GenericInformValue(message);
        } else {
            uiDynamicWorldTextGroup.GenericInform(I18N_SOME_NOISES_WOKE_YOU_UP);
        }
    }

    /// <summary>
    /// The room counts as locked when a flood from the player's tile, capped at 6 and stopped by
    /// locked doors and light-blocking obstructions, returns fewer than 6.
    /// </summary>
    protected bool IsInLockedRoom() {
        if (Tile.BFSFloodLargest(tile, FloodIntoTileAllowedIfNoLockedDoorOrObstruction, 6) < 6) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Obstructions that do not block light can be flooded through; only locked doors stop the
    /// flood.
    /// </summary>
    private static bool FloodIntoTileAllowedIfNoLockedDoorOrObstruction(Tile t) {
        return (!t.HasObstruction() || t.obstruction.doesNotBlockLight) && !(t.HasDoor() && t.door.IsLocked());
    }

    /// <summary>
    /// Same flood test, but any door that is not open or broken stops the flood;
    /// CheckLocationSafety tries the locked test first.
    /// </summary>
    protected bool IsInClosedRoom() {
        if (Tile.BFSFloodLargest(tile, FloodIntoTileAllowedIfNoDoorOrObstruction, 6) < 6) {
            return true;
        } else {
            return false;
        }
    }

    private static bool FloodIntoTileAllowedIfNoDoorOrObstruction(Tile t) {
        return (!t.HasObstruction() || t.obstruction.doesNotBlockLight) && !(t.HasDoor() && !t.door.IsOpenOrBroken());
    }

    /// <summary>
    /// A result is queued only when the tile actually changes the level.
    /// </summary>
    public void TryToChangeLevel() {
        ActionResult actionResult = new ActionResult(false, -1, ActionType.ChangeLevel);

        if (tile.TryToChangeLevel(this)) {
            actionResult.couldTakeAction = true;
            EnqueueResult(actionResult);
        }
    }
    #endregion

    #region move

    public override float GetRangedPassThroughRate() {
        return PLAYER_RANGED_PASS_THROUGH_RATE;
    }

    /// <summary>
    /// Each direction method stores itself and its action type as the continuous action before
    /// moving, so TakeAction can repeat the same direction; the camera then follows smoothly.
    /// </summary>
    public void AttemptMoveUp() {
        this.ExecuteContinousAction = AttemptMoveUp;
        continuesActionType = ActionType.MoveUp;
        AttemptMove(tile.topNeighbour, ActionType.MoveUp);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveUpRight() {
        this.ExecuteContinousAction = AttemptMoveUpRight;
        continuesActionType = ActionType.MoveUpRight;
        AttemptMove(tile.topRightNeighbour, ActionType.MoveUpRight);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveRight() {
        this.ExecuteContinousAction = AttemptMoveRight;
        continuesActionType = ActionType.MoveRight;
        AttemptMove(tile.rightNeighbour, ActionType.MoveRight);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveDownRight() {
        this.ExecuteContinousAction = AttemptMoveDownRight;
        continuesActionType = ActionType.MoveDownRight;
        AttemptMove(tile.bottomRightNeighbour, ActionType.MoveDownRight);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveDown() {
        this.ExecuteContinousAction = AttemptMoveDown;
        continuesActionType = ActionType.MoveDown;
        AttemptMove(tile.bottomNeighbour, ActionType.MoveDown);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveDownLeft() {
        this.ExecuteContinousAction = AttemptMoveDownLeft;
        continuesActionType = ActionType.MoveDownLeft;
        AttemptMove(tile.bottomLeftNeighbour, ActionType.MoveDownLeft);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveLeft() {
        this.ExecuteContinousAction = AttemptMoveLeft;
        continuesActionType = ActionType.MoveLeft;
        AttemptMove(tile.leftNeighbour, ActionType.MoveLeft);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    public void AttemptMoveUpLeft() {
        this.ExecuteContinousAction = AttemptMoveUpLeft;
        continuesActionType = ActionType.MoveUpLeft;
        AttemptMove(tile.topLeftNeighbour, ActionType.MoveUpLeft);
        Camera.main.GetComponent<SmartCamera>().MoveSmothly();
    }

    /// <summary>
    /// A non-enemy target holding a nearby interactable is used instead of being entered; a
    /// successful interaction returns false, since no move happened.
    /// </summary>
    public override bool AttemptMove(Tile target, ActionType movementType) {
        if (!target.HasEntity() || !IsEnemy(target.entity)) {
            if (target.HasInteractable() && target.interactable is TileNearbyInteractable) {
                TileNearbyInteractable nearbyInteractable = target.interactable as TileNearbyInteractable;
                if (nearbyInteractable.CanInteract(this, false)) {
                    bool couldInteract = nearbyInteractable.Interact(this);
                    if (couldInteract) {
                        return false;
                    }
                }
            }
        }

        // When a moving impediment blocks a move onto an empty tile, the turn is spent waiting
        // instead.
        bool couldMove = base.AttemptMove(target, movementType);
        if (!couldMove && HasMovingImpedimentEffect() && !target.HasEntity()) {
            WaitAction();
        }

        return couldMove;
    }

    /// <summary>
    /// Clicks are ignored while the camera wants to move the view or the pointer is over UI.
    /// </summary>
    public void ProcessClick() {
        if (!SmartCamera.WantsToMoveView() && !EventSystem.current.IsPointerOverGameObject()) {
            Vector2 mousePos = MouseValue.mousePixelPosition;
            Tile t = Tile.GetFromScreenPoint(mousePos);
            TryToGoToTarget(t);
        }
    }

    /// <summary>
    /// Any click ends a continuous action. Clicking the player's own tile on a level change changes
    /// level, a click with no path running starts contextual handling, and a click while a path
    /// runs cancels it.
    /// </summary>
    public void TryToGoToTarget(Tile newTarget) {
        if (!isInContextualMenu) {
            StopContinuesAction();
            if (newTarget != null && tile == newTarget && newTarget.HasLevelChange()) {
                TryToChangeLevel();
            } else if (newTarget != null && mouseWalkPath == null) {
                ProcessContextualLeftClickOn(newTarget);
            } else {
                mouseWalkPath = null;
            }
        }
    }

    public void SetIfInContextualMenu(bool isInContextualMenu) {
        this.isInContextualMenu = isInContextualMenu;
    }

    /// <summary>
    /// Unlike left clicks, the continuous action stops even when the menu is not opened.
    /// </summary>
    public void ProcessRightClick() {
        StopContinuesAction();
        if (!SmartCamera.WantsToMoveView() && !EventSystem.current.IsPointerOverGameObject()) {
            Vector2 mousePos = MouseValue.mousePixelPosition;
            Tile t = Tile.GetFromScreenPoint(mousePos);
            GameManager.instance.uiHandler.CreateContextualTileMenuAt(t);
        }
    }

    #region autoexpRelated
    public void ProcessAutoExplore() {
        ProcessAutoExplore(false);
    }
    /// <summary>
    /// fromInput only decides whether the enemies-nearby message is shown when auto-explore refuses
    /// to step.
    /// </summary>
    public void ProcessAutoExplore(bool fromInput) {
        Level level = GameManager.instance.GetCurrentLevel();

        if (level != null && level.GetCorrespondingLevelMetaInfo() != LevelMetaInfo.WORLD_MAP) {// not allowed on world map
            // The level's auto-explore distance map is updated before the next tile is read from
            // the current tile.
            level.UpdateDijksraMapForAutoExplore();
            Tile nextTile = tile.GetNextNeighbourForAutoexlpore();


            if (tile.HasAnyItem()) {
                tile.GetItemBag().wasNotExploredFlag = false;
            }

            // No next tile, or the current tile as next, ends auto-explore.
            if (nextTile != null && !nextTile.Equals(tile)) {
                List<Tile> newMousePath = new List<Tile>();
                bool autoExploreKeepsGoing = true;

                // Line of sight is computed from the next tile ahead of the step, unless that tile
                // has a closed door.
                if (!nextTile.HasClosedDoor()) {
                    UpdateLoS(nextTile);
                }

                //Entity may not appear on view because he did not got yet,
                //therefore he will be not enemy in view yet
                bool enemyToFight = enemiesInView != null && enemiesInView.Count > 0;
                bool isAnObjectInWay = false;
                if (enemyToFight) {
                    // Only NPCs that are not path obstructions count; the one closest by
                    // StdDistance decides whether there is a fight.
                    List<Entity> enemiesObstructingPathList = new List<Entity>(enemiesInView.FindAll(e => e is NPC && !(e as NPC).IsPathObstructionObject()));
                    Entity enemyObstructingPath = null;
                    if (enemiesObstructingPathList.Count > 0) {
                        enemiesObstructingPathList.Sort((Entity e1, Entity e2) => { return Tile.StdDistance(this.tile, e1.tile).CompareTo(Tile.StdDistance(this.tile, e2.tile)); });
                        enemyObstructingPath = enemiesObstructingPathList[0];

                    }
                    if (enemyObstructingPath == null) {
                        enemyToFight = false;
                    } else if (enemyObstructingPath.entityTier.id == EntityTier.Id.Object) {
                        // An Object-tier NPC stops auto-explore once: the first time it is marked
                        // explored and the step still goes ahead, and afterwards it is ignored.
                        if (enemyObstructingPath.wasExploredFlag == true) {
                            enemyToFight = false;
                        } else {
                            enemyToFight = true;
                            isAnObjectInWay = true;
                            enemyObstructingPath.wasExploredFlag = true;
                        }
                    }
                    if (enemyToFight) {
                        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.INGAME_HINT, enemyObstructingPath.transform.position);
                    }
                }

                //Ask if a merchant is in sight
                Entity merchant = new List<Entity>(this.entitiesInView).Find(e => e is NPC && (e as NPC).IsMerchant());
                if (!enemyToFight && merchant != null && merchant.wasExploredFlag == false) {
                    merchant.wasExploredFlag = true;
                    autoExploreKeepsGoing = false;
                    GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.INGAME_HINT, merchant.transform.position);
                }

                // A level change, an unexplored item bag, an enemy or a new interactable on the
                // next tile ends auto-explore after this step.
                if (nextTile.HasLevelChange()
                    || (nextTile.HasAnyItem() && nextTile.GetItemBag().wasNotExploredFlag)
                    || enemyToFight) {
                    autoExploreKeepsGoing = false;
                }

                if (nextTile.HasInteractable()) {
                    if (!nextTile.interactable.wasExploredFlag) {
                        autoExploreKeepsGoing = false;
                        nextTile.interactable.wasExploredFlag = true;
                    }
                }

                // The step is taken unless a real enemy blocks; in that case the message appears
                // only for input-started calls with a non-object NPC in view.
                if (!enemyToFight || isAnObjectInWay) {
                    newMousePath.Add(nextTile);
                    mouseWalkPath = newMousePath;
                    WalkPath();
                } else if (fromInput) {
                    if(enemiesInView.Find(e=>e is NPC && 
                    ((e as NPC).GetTemplate().entityTier != EntityTier.Object)) != null) {
                        uiDynamicWorldTextGroup.GenericInform(CAN_NOT_AUTOEXPLORE_WITH_ENEMIES_NEARBY);
                    }

                }

                // Continuing registers this method as a continuous MoveTo, so TakeAction calls it
                // again next turn.
                if (autoExploreKeepsGoing) {
                    this.isDoingContinousAction = true;
                    this.ExecuteContinousAction = ProcessAutoExplore;
                    continuesActionType = ActionType.MoveTo;
                } else {
                    // When stopping without an enemy, a movement-cost result is queued after the
                    // queue is cleared, and line of sight is refreshed.
                    StopContinuesAction();
                    if(!enemyToFight) {
                        EnqueueResult(new ActionResult(true, ActionType.MovementType.baseEnergyCost, ActionType.MovementType));
                    }                    
                    this.UpdateLoS(this.tile);
                }
            } else {
                StopContinuesAction();
            }
        } else {
            // The world map refuses auto-explore with a message.
            uiDynamicWorldTextGroup.GenericInform(I18N_AUTOEXPLORE_IN_WM_NOT_ALLOWED);
        }
    }
    #endregion

    /// <summary>
    /// Resets every part of continuous mode: repeat method, expected type, walk path, rest icon,
    /// scheduler resting state and the status bar hint.
    /// </summary>
    public void StopContinuesAction() {
        this.isDoingContinousAction = false;
        this.ExecuteContinousAction = null;
        GameManager.instance.entityScheduler.PlayerStopedResting();
        continuesActionType = null;
        mouseWalkPath = null;
        // The action-result queue is cleared too, so results queued before the stop are dropped.
        this.ClearActionResultsQueue();
        restIconGO.SetActive(false);
        uiTopGameGUI.currentStatusEffects.InformNotAboutToDoContinusMove();
    }

    /// <summary>
    /// A wait costs the wait base energy times the terrain multiplier, rounded; on the world map a
    /// wait can also trigger an encounter, like a move.
    /// </summary>
    public override void WaitAction() {
        ActionResult actionResult = new ActionResult(this);

        float energyUseTerrainPenalty = ProcessWorldMapMoveIfNeeded(tile);
        
        
        actionResult.couldTakeAction = true;
        actionResult.energyUsed = Mathf.RoundToInt(ActionType.Wait.baseEnergyCost * energyUseTerrainPenalty);
        actionResult.source = ActionType.Wait;

        EnqueueResult(actionResult);

        // A rest ends by itself once HP and mana are both full.
        if (isDoingContinousAction && hitPoints == maxHitPoints && GetCurrentMana()== GetCurrentMaxMana()) {
            uiDynamicWorldTextGroup.GenericInform(I18N_NO_MORE_REST_NEEDED);
            StopContinuesAction();
        }

        this.encounterToLoad = ExploreIfWorldMap(tile, energyUseTerrainPenalty);

        this.UpdateLoS();

         Camera.main.GetComponent<SmartCamera>().MoveSmothly();

        // Waiting keeps the prepared bonus through this tick and raises it by one level.
        this.continuePreparedBonus = true;
        this.CheckPhysicalPreparedDamageWaitBonus();

        // Outside continuous actions, items on the tile are picked up during a wait.
        if (tile.HasAnyItem() && !this.isDoingContinousAction) {
            this.PickUp(null, true);
        }

    }

    /// <summary>
    /// The setter caps the level at MAX_LEVEL_OF_PHYSICAL_DAMAGE_WAIT_BONUS: setting 3 stores 2.
    /// </summary>
    private int levelOfPhysicalDamageWaitBonus {
        get {
            return _levelOfPhysicalDamageWaitBonus;
        }

        set {
            if(value > MAX_LEVEL_OF_PHYSICAL_DAMAGE_WAIT_BONUS) {
                _levelOfPhysicalDamageWaitBonus = MAX_LEVEL_OF_PHYSICAL_DAMAGE_WAIT_BONUS;
            } else {
                _levelOfPhysicalDamageWaitBonus = value;
            }
        }
    }

    public int GetLevelOfPhysicalDamageWaitBonus() {
        return this.levelOfPhysicalDamageWaitBonus;
    }

    /// <summary>
    /// Safety restarts at Open with both room statuses removed; Locked is tested before Closed, so
    /// a locked room is never reported as Closed.
    /// </summary>
    public void CheckLocationSafety() {
        this.locationSafety = Level.LocationSafety.Open;
        RemoveStatusEffect(StatusEffect.Id.InsideClosedRoom);
        RemoveStatusEffect(StatusEffect.Id.InsideLockedRoom);

        if (IsInLockedRoom()) {
            this.locationSafety = Level.LocationSafety.Locked;
            AddStatusEffect(StatusEffect.Id.InsideLockedRoom, true);
        } else if (IsInClosedRoom()) {
            this.locationSafety = Level.LocationSafety.Closed;
            AddStatusEffect(StatusEffect.Id.InsideClosedRoom, true);
        }

        // ugly hack - inform status effects in order to repaint
        uiTopGameGUI.currentStatusEffects.InformStatusEffects(this.currentAmountsOfStatusEffects);
    }

    /// <summary>
    /// The bonus is cleared on the world map. Elsewhere the level goes up by one and is capped at
    /// 2, so three calls in a row give levels 1, 2, 2, and the outline and status follow the level.
    /// </summary>
    public void CheckPhysicalPreparedDamageWaitBonus() {
        if (GameManager.instance.GetCurrentLevel().IsWorldMap()) {
            RemovePhysicalDamageWaitBonus();
            return;

        }

        levelOfPhysicalDamageWaitBonus++;
        continuePreparedBonus = true;
        if (levelOfPhysicalDamageWaitBonus == 1) {
            this.AddStatusEffect(StatusEffect.Id.PhysicalDamageWaitBonusLvl_1, true);
            this.bodyHandler.outline.color = 0;
            this.bodyHandler.outline.EnableOutline();
            uiTopGameGUI.currentStatusEffects.InformStatusEffects(this.currentAmountsOfStatusEffects);
        } else if (levelOfPhysicalDamageWaitBonus == 2) {
            this.RemoveStatusEffect(StatusEffect.Id.PhysicalDamageWaitBonusLvl_1);
            this.AddStatusEffect(StatusEffect.Id.PhysicalDamageWaitBonusLvl_2, true);
            this.bodyHandler.outline.color = 0;
            this.bodyHandler.outline.EnableOutline();
            uiTopGameGUI.currentStatusEffects.InformStatusEffects(this.currentAmountsOfStatusEffects);
        } else {
            levelOfPhysicalDamageWaitBonus = 2;
        }
    }

    /// <summary>
    /// Resets the level to 0 and removes both statuses and the outline.
    /// </summary>
    public void RemovePhysicalDamageWaitBonus() {
        this.levelOfPhysicalDamageWaitBonus = 0;
        this.RemoveStatusEffect(StatusEffect.Id.PhysicalDamageWaitBonusLvl_1);
        this.RemoveStatusEffect(StatusEffect.Id.PhysicalDamageWaitBonusLvl_2);
        this.bodyHandler.outline.DisableOutline();
    }

    /// <summary>
    /// Levels 1 and 2 multiply physical damage by 1.8 and 2; level 0 leaves it at 1.
    /// </summary>
    protected override float GetAdditionalPhysicalBonusMultiplier() {
        if (this.levelOfPhysicalDamageWaitBonus == 1) {
            return PHYSICAL_DAMAGE_WAIT_BONUS_LVL_1;
        } else if (this.levelOfPhysicalDamageWaitBonus == 2) {
            return PHYSICAL_DAMAGE_WAIT_BONUS_LVL_2;
        } else {
            return 1f;
        }
    }

    /// <summary>
    /// Any physical attack uses up the prepared bonus.
    /// </summary>
    protected override void AfterPhysicalAtack() {
        RemovePhysicalDamageWaitBonus();
    }

    /// <summary>
    /// Clicking the player's own tile waits; an enemy tile is attacked at range when a ranged
    /// weapon or staff is equipped.
    /// </summary>
    public void ProcessContextualLeftClickOn(Tile tileForAction) {
        if (this.tile.Equals(tileForAction)) {
            WaitAction();
        } else if (tileForAction.HasEntity() && tileForAction.entity.IsEnemy(this) && IsRanged()) {
            //there is an eneemy on the target tile and i can ranged atack it
            if (currentlyEquiped.HasRangedWeaponsEquiped()) {
                RangeAttack(tileForAction, 1f);
            } else if (currentlyEquiped.HasStaffEquiped()) {
                StaffAttack(tileForAction, 1f);
            }
        } else {
            if (tileForAction.HasEntity() && IsEnemy(tileForAction.entity)) {

            } else if (tileForAction.HasInteractable() && tileForAction.interactable is TileNearbyInteractable) {
                // A nearby interactable that accepts the interaction handles the click and stops
                // the walk.
                TileNearbyInteractable nearbyInteractable = (tileForAction.interactable as TileNearbyInteractable);
                if (nearbyInteractable.CanInteract(this, true)) {
                    bool couldInteract = nearbyInteractable.Interact(this);
                    if (couldInteract) {
                        return;
                    }
                }
            }
            //directed to an aswerable place, we find a path and set it up for the movement script to process it
            if (!tileForAction.HasObstruction(tile) || tileForAction.HasEntity()) {
                // Tiles with friendlies or interactables add 4 to the path cost; 200 is the search
                // limit passed to the pathfinder.
                List<Tile> path = AStarPathfinding.GetPathTo(tile, tileForAction, 200, AStarSearchHeuristic, TryToAvoidFriendliesAndInteractablesHeuristicValue);

                if (path != null && path.Count > 0) {
                    // Paths to unexplored tiles are walked only when shorter than 2.5 × LoS; with
                    // LoS 8 that is fewer than 20 tiles.
                    if (!tileForAction.IsUnexplored() || path.Count < LoS * 2.5) {
                        mouseWalkPath = path;
                        WalkPath();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Merchants open the trade window and others may call out a phrase; when the base interaction
    /// fails for a non-merchant, the player swaps places with it and true is returned.
    /// </summary>
    public override bool InteractFriendlyWithNPC(NPC npc) {
        bool couldInteract = base.InteractFriendlyWithNPC(npc);
        if (npc.IsMerchant()) {
            this.uiHandler.uiMerchantWindow.Open(npc);
        } else if (npc.HasFriendlyPhrases()) {
            npc.CallOutFriendlyPhrase();
        }

        if (!couldInteract && !npc.IsMerchant()) {
            //only swap if you were going to use an action at it, and not initiate combat
            this.SwapWith(npc);
            return true;
            
        }
        return false;
    }

    /// <summary>
    /// Any equipped item that has a range makes the player ranged.
    /// </summary>
    public override bool IsRanged() {
        return currentlyEquiped.GetIHasRange() != null;
    }

    /// <summary>
    /// While ranged and hovering a visible, non-invisible entity other than the player, a targeting
    /// path preview is drawn; otherwise the preview is cleared.
    /// </summary>
    public void ProcessMouseMovement() {
        Vector2 mousePos = MouseValue.mousePixelPosition;
        Tile t = Tile.GetFromScreenPoint(mousePos);
        GameManager.instance.cursorManager.UpdateCursor(this, t);

        if (IsRanged() && t != null && t.HasEntity() && t.entity != this
            && t.visibleState.Equals(TileVisibilityState.VISIBLE) && !t.entity.IsInvisible()) {
            IHasRange weapon = currentlyEquiped.GetIHasRange();
            Tile.FollowTargetingPath(false, false, Tile.GetFromToPath(this.tile, t),
                    false, 1, weapon.GetRange(this), false, true, true, true, true, false, false);
        } else {
            Tile.CleanPath();
        }
    }

    public bool AStarSearchHeuristic(Tile t) {
        return false;
    }

    /// <summary>
    /// Adds 4 to the cost of tiles with a non-enemy entity or an interactable, so paths go around
    /// them when they can.
    /// </summary>
    public int TryToAvoidFriendliesAndInteractablesHeuristicValue(Tile t) {
        if ((t.HasEntity() && !IsEnemy(t.entity)) || t.HasInteractable()) {
            return 4;
        }

        return 0;
    }

    /// <summary>
    /// The path must be non-null and non-empty here. Its first tile is taken off; the walk ends
    /// after this step when no tiles remain or this tile is occupied, and also when the move fails.
    /// </summary>
    public void WalkPath() {
        Tile nextTileToMoveTo = mouseWalkPath[0];
        mouseWalkPath.RemoveAt(0);
        if (mouseWalkPath.Count <= 0 || nextTileToMoveTo.HasEntity()) {
            mouseWalkPath = null;
        }
        if (!AttemptMove(nextTileToMoveTo, ActionType.MoveTo)) {
            mouseWalkPath = null;
        }
    }
    #endregion

    #region inventory
    public override bool RemoveItem(Item item) {
        return RemoveItem(item, false);
    }
    /// <summary>
    /// Removed usables are unmapped from every action bar unless they are being equipped; the count
    /// still held is passed along, and wands use a different flag.
    /// </summary>
    public override bool RemoveItem(Item item, bool isBeingEquiped) {
        bool hasBeenRemoved = base.RemoveItem(item, isBeingEquiped);

        //Unmap item if wasn't already unmapped
        if (hasBeenRemoved && item is IUsable && !isBeingEquiped) {
            UIActionBar[] uiActionBars = GameManager.instance.actionBars;
            int totalAmount = 0;
            if (items.ContainsKey(item) && items[item] != null) {
                totalAmount = items[item].Keys.Count;
            }

            for (int i = 0; i < uiActionBars.Length; i++) {
                if (item is Wand) {
                    uiActionBars[i].UnMap(item as IUsable, false, totalAmount);
                } else{
                    uiActionBars[i].UnMap(item as IUsable, true, totalAmount);
                }
            }
        }

        return hasBeenRemoved;
    }

    /// <summary>
    /// Hides the target square if a target exists; the cursor type is left unchanged.
    /// </summary>
    private void DeactivateTarget() {
        if (targetedTile != null) {
            targetedTile.targetSquare.SetActive(false);
        }
    }
    /// <summary>
    /// Resets the cursor to the default target type and hides the square; targetedTile must not be
    /// null here.
    /// </summary>
    private void DeactivateTargetAndResetTargetSprite() {
        GameManager.instance.cursorManager.SetCurrentTargetType(CursorManager.TargetType.DefaultTarget);
        targetedTile.targetSquare.SetActive(false);
    }

    /// <summary>
    /// One-radius actions target the player's neighbour in the pressed direction and confirm at
    /// once, returning to InGame; a mouse-started selection moves from the player; otherwise the
    /// target moves from where it is.
    /// </summary>
    private void TryToAssignNewTargetWithKeyBoard(Tile fromPlayersPerspective, Tile newTarget) {
        if (actionThatNeedsTarget.isOneRadiusAction && fromPlayersPerspective != null) {
            DeactivateTarget();
            SetTargetTile(fromPlayersPerspective);
            ConfirmTarget();
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        } else if (justStartedTargetingAction) {                     
            TryToAssignNewTarget(fromPlayersPerspective);            
        } else {
            TryToAssignNewTarget(newTarget);
        }       

    }

    /// <summary>
    /// A null tile keeps the old target but a result is still queued; ranged and staff actions also
    /// get a path preview to the new target.
    /// </summary>
    private void TryToAssignNewTarget(Tile newTarget) {
        if (newTarget != null) {
            justStartedTargetingAction = false;
            DeactivateTarget();
            SetTargetTile(newTarget);

            if (actionThatNeedsTarget != null
                &&(actionThatNeedsTarget.source == ActionType.RangedAttack||actionThatNeedsTarget.source ==ActionType.StaffAttack)) {
                IHasRange rangedWeapon = currentlyEquiped.GetIHasRange();
                Tile.FollowTargetingPath(false, false, Tile.GetFromToPath(this.tile, newTarget),
                    false, 1, rangedWeapon.GetRange(this), false, true, false, false, true, rangedWeapon is Staff, false);
            }
        }
        // Every target move queues a result flagged as not taken, with the energy cost of
        // AdquireNewTarget.
        EnqueueResult(new ActionResult(false, ActionType.AdquireNewTarget.baseEnergyCost, ActionType.AdquireNewTarget));
    }

    /// <summary>
    /// The action bar is told the usable is gone only when none of it is left in the inventory; its
    /// display is refreshed after any successful drop.
    /// </summary>
    public override bool DropItem(Item itemToDrop) {
        bool couldDrop = base.DropItem(itemToDrop);

        //Remove item from the ActionBar of assigned
        if (couldDrop) {

            if (!items.ContainsKey(itemToDrop) && itemToDrop is IUsable) {
                if (itemToDrop is Wand) {
                    GameManager.instance.GetCurrentlyActiveActionBar().InformUsableRemoved( itemToDrop as IUsable, false);
                } else {
                    GameManager.instance.GetCurrentlyActiveActionBar().InformUsableRemoved(itemToDrop as IUsable, true);
                }
            }

            GameManager.instance.GetCurrentlyActiveActionBar().UpdateInformation();
        }

        return couldDrop;
    }

    /// <summary>
    /// Each target direction pairs the target's neighbour with the player's neighbour in the same
    /// direction and lets the keyboard helper choose between them.
    /// </summary>
    public void MoveTargetUp() {
        Tile upTarget = targetedTile.topNeighbour;
        Tile upPlayer = tile.topNeighbour;
        TryToAssignNewTargetWithKeyBoard(upPlayer, upTarget);
    }

    public void MoveTargetDown() {
        Tile downTarget = targetedTile.bottomNeighbour;
        Tile downPlayer = tile.bottomNeighbour;
        TryToAssignNewTargetWithKeyBoard(downPlayer, downTarget);
    }

    public void MoveTargetLeft() {
        Tile leftTarget = targetedTile.leftNeighbour;
        Tile leftPlayer = tile.leftNeighbour;
        TryToAssignNewTargetWithKeyBoard(leftPlayer, leftTarget);
    }

    public void MoveTargetRight() {
        Tile rightTarget = targetedTile.rightNeighbour;
        Tile rightPlayer = tile.rightNeighbour;
        TryToAssignNewTargetWithKeyBoard(rightPlayer, rightTarget);
    }

    public void MoveTargetUpLeft() {
        Tile upLeftTarget = targetedTile.topLeftNeighbour;
        Tile upLeftPlayer = tile.topLeftNeighbour;
        TryToAssignNewTargetWithKeyBoard(upLeftPlayer, upLeftTarget);

    }

    public void MoveTargetUpRight() {
        Tile upRightTarget = targetedTile.topRightNeighbour;
        Tile upRightPlayer = tile.topRightNeighbour;
        TryToAssignNewTargetWithKeyBoard(upRightPlayer, upRightTarget);

    }

    public void MoveTargetDownLeft() {
        Tile downLeftTarget = targetedTile.bottomLeftNeighbour;
        Tile downLeftPlayer = tile.bottomLeftNeighbour;
        TryToAssignNewTargetWithKeyBoard(downLeftPlayer, downLeftTarget);
    }

    public void MoveTargetDownRight() {
        Tile dowRightTarget = targetedTile.bottomRightNeighbour;
        Tile downRightPlayer = tile.bottomRightNeighbour;
        TryToAssignNewTargetWithKeyBoard(downRightPlayer, dowRightTarget);
    }

    /// <summary>
    /// The mouse changes the target only when it has moved.
    /// </summary>
    public void MoveTarget() {
        if (MouseValue.MousePositionChanged()) {
            Tile t = Tile.GetFromScreenPoint(MouseValue.mousePixelPosition);
            TryToAssignNewTarget(t);
        }
    }
    /// <summary>
    /// The old square is hidden first; a tile under the mouse then replaces the target, and
    /// confirmation hides the new square and resets the cursor.
    /// </summary>
    public void ConfirmTargetWithMouse() {
        DeactivateTarget();
        if (actionThatNeedsTarget != null) {
            
            Tile t = Tile.GetFromScreenPoint(MouseValue.mousePixelPosition);
            if(t!=null) {
                targetedTile = t;
            }
            ConfirmTarget();
        }
    }

    

    /// <summary>
    /// Confirms only ranged, staff, talent and spell targeting; door, kick, look and swap targeting
    /// is not confirmed here.
    /// </summary>
    public void ConfirmRangedTarget() {
        if (actionThatNeedsTarget != null) {
            if (actionThatNeedsTarget.source == ActionType.RangedAttack) {
                ConfirmTarget();
            } else if (actionThatNeedsTarget.source == ActionType.RangedAttack ||
                actionThatNeedsTarget.source == ActionType.StaffAttack||
                actionThatNeedsTarget.source == ActionType.TalentAction||
                actionThatNeedsTarget.source == ActionType.SpellCast) {
                ConfirmTarget();
            }
        }
    }

    public void ConfirmTarget() {
        DeactivateTargetAndResetTargetSprite();
        ExecuteActionThatNeedsTarget(actionThatNeedsTarget);
    }

    /// <summary>
    /// A source action that takes a callback is called with it; otherwise the plain source action
    /// runs.
    /// </summary>
    private void ExecuteActionThatNeedsTarget(NeedsTargetActionResult actionThatNeedsTarget) {
        if (actionThatNeedsTarget.SourceActionWithCallback != null) {
            actionThatNeedsTarget.SourceActionWithCallback(actionThatNeedsTarget.Callback);
        } else {
            actionThatNeedsTarget.sourceAction();
        }
    }
    #endregion
    #region levelChange

    /// <summary>
    /// Every summoned entity whose id is still found is force-killed, and the id queue ends empty.
    /// </summary>
    public void RemoveSummonsBeforeLevelChange() {
        if (this.summonedEntitiesIds != null) {
            while (this.summonedEntitiesIds.Count > 0) {
                int entityId = this.summonedEntitiesIds.Dequeue();
                Entity summonedEntity = GameManager.instance.TryToGetEntity(entityId);
                if (summonedEntity != null) {
                    summonedEntity.ForceKill(null,false,true);
                }
            }
        }
    }
    #endregion


    /// <summary>
    /// Cancels target selection: the pending action and bar actions are dropped, targetChanged is
    /// cleared, and a not-taken result with the ConfirmNewTarget energy cost is queued as a cancel.
    /// </summary>
    public void CloseSelectTargetState() {
        DeactivateTargetAndResetTargetSprite();
        this.actionThatNeedsTarget = null;
        GameManager.instance.GetCurrentlyActiveActionBar().CancelAllActions();
        this.targetChanged = false;
        EnqueueResult(new ActionResult(false, ActionType.ConfirmNewTarget.baseEnergyCost, ActionType.CanceledTargetAdquisition));
    }
}

/*
 * Runs the game's one-time tutorial hints, decides when each step fires, shows it in a window and
 * remembers in PlayerPrefs which steps have been seen. Game code calls PlayTutorialIfNeeded with a
 * step id, and sometimes an extra object, whenever something relevant may have happened. That
 * method checks the enabled flag, the open-window flag and the played set, then builds localized
 * text and opens a window. Multi-part steps keep a remaining-substep count in a static dictionary
 * and advance one part per qualifying call. When a step finishes it goes into the played set and a
 * PlayerPrefs key, so Awake skips it in later sessions.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{

    /// <summary>
    /// The numeric values are part of saved data and text lookup: they form the PlayerPrefs key and
    /// the localization prefix, for example "tutorial.step.8." for FOOD. Renumbering a member would
    /// lose saved progress for it and point it at another step's text.
    /// </summary>
    public enum StepId
    {
        HP_LOW_DRINK_POTION_REGEN = 0,
        GRAB_ITEM = 1,
        EQUIP_WEAPON = 2,
        STAIRS = 3,
        ENEMY_SIGHTED = 4,
        ABILITY = 5,
        LEVELUP_CARDS = 6,
        INTRO = 7,
        FOOD = 8,
        WEIGHT = 9,
        DOOR_LOCKED = 10,
        LEVELUP_CONTEMPLATION = 11,
        WORLD_MAP = 12,
        ENEMY_WITHIN_ATTACK_RANGE = 13
    }

    /// <summary>
    /// Stored as 1 for enabled and 0 for disabled; any other stored value reads as disabled in
    /// Awake.
    /// </summary>
    public static readonly string IS_ENABLED_KEY = "tutorial.isEnabled";

    /// <summary>
    /// Shared prefix of the per-step PlayerPrefs keys and of the localization keys, so both use the
    /// same "tutorial.step.&lt;number&gt;" form.
    /// </summary>
    private static readonly string I18N_STEP_PREFIX = "tutorial.step.";

    // cache of all the enum names. useful because Enum.GetValues allocates a new object each call and I've
    // observed it to be slow.
    private static readonly StepId[] stepIdsCache = (StepId[])Enum.GetValues(typeof(StepId));

    /// <summary>
    /// Starting count of remaining substeps for EQUIP_WEAPON; the current substep is this minus the
    /// remaining count, so 3 remaining means substep 0.
    /// </summary>
    private static int EQUIP_WEAPON_NUM_SUBSTEPS = 3;

    /// <summary>
    /// Starting count of remaining substeps for FOOD, used the same way as the weapon count.
    /// </summary>
    private static int FOOD_NUM_SUBSTEPS = 3;

    /// <summary>
    /// Starting count of remaining substeps for WEIGHT, used the same way as the weapon count.
    /// </summary>
    private static int WEIGHT_NUM_SUBSTEPS = 3;

    /// <summary>
    /// Starting count for DOOR_LOCKED. It covers two routes: substeps 0 to 3 for opening with a key
    /// and 4 to 5 for breaking the door.
    /// </summary>
    private static int DOOR_LOCKED_NUM_SUBSTEPS = 6;

    /// <summary>
    /// Prefab cloned for each tutorial window; it must carry a UITutorialWindow component and a
    /// RectTransform, or OpenTutorialWindow fails.
    /// </summary>
    public GameObject tutorialWindowPrefab;
    /// <summary>
    /// Parent under which every tutorial window is placed; the window's anchors are relative to
    /// this object.
    /// </summary>
    public GameObject tutorialContainer;

    /// <summary>
    /// Backing field for isEnabled; it is static, so it is shared by every instance and by the
    /// static methods.
    /// </summary>
    private static bool _isEnabled;
    /// <summary>
    /// Count of steps found in PlayerPrefs at Awake plus each step finished since.
    /// </summary>
    private int totalStepsPlayed;

    /// <summary>
    /// Static state is rebuilt by each Awake. It stays null until the first Awake, which is why
    /// CleanPlayed checks it.
    /// </summary>
    private static HashSet<StepId> stepsPlayed;
    /// <summary>
    /// Remaining substep count per multi-part step; a step is marked played once its count reaches
    /// zero or below.
    /// </summary>
    private static Dictionary<StepId, int> substepsByStepId;
    /// <summary>
    /// At most one live window per step; opening a window for a step destroys that step's previous
    /// one.
    /// </summary>
    private static Dictionary<StepId, GameObject> tutorialwindowsByStepId;

    /// <summary>
    /// Kept between calls so later door-tutorial calls with no Door argument still refer to the
    /// door first reported.
    /// </summary>
    private Door lockedDoor;
    /// <summary>
    /// Action bar slot lit up by the potion or ability step; UnMarkActionSlotCallback turns it off
    /// when the window closes.
    /// </summary>
    private UIActionBarSlot actionSlot;

    /// <summary>
    /// While true, PlayTutorialIfNeeded starts nothing. The steps that set it are
    /// HP_LOW_DRINK_POTION_REGEN (only when a window opens), ENEMY_SIGHTED, INTRO and WORLD_MAP. It
    /// is cleared by BaseCallBack when a window closes.
    /// </summary>
    private bool isShowingTutorialWindow;

    /// <summary>
    /// Each assignment writes PlayerPrefs as well, so the flag persists as soon as it changes.
    /// </summary>
    private static bool isEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            _isEnabled = value;
            PlayerPrefs.SetInt(IS_ENABLED_KEY, value ? 1 : 0);
        }
    }

    // Use this for initialization
    void Awake()
    {
        // A missing key means a first run, and tutorials then default to on.
        if (PlayerPrefs.HasKey(IS_ENABLED_KEY))
        {
            isEnabled = PlayerPrefs.GetInt(IS_ENABLED_KEY) == 1;
        }
        else
        {
            isEnabled = true;
        }
        // Only the presence of a step's key counts as played; the stored value is not read.
        totalStepsPlayed = 0;
        stepsPlayed = new HashSet<StepId>();
        for (int i = 0; i < stepIdsCache.Length; ++i)
        {
            string key = I18N_STEP_PREFIX + (int)stepIdsCache[i];
            if (PlayerPrefs.HasKey(key))
            {
                stepsPlayed.Add(stepIdsCache[i]);
                totalStepsPlayed++;
            }
        }
        // The substep dictionary is rebuilt, so half-finished multi-part steps start over from
        // substep 0 in each new scene.
        substepsByStepId = new Dictionary<StepId, int>();
        SetUpSubSteps();
        tutorialwindowsByStepId = new Dictionary<StepId, GameObject>();
    }

    /// <summary>
    /// Uses Add, so it throws on a duplicate key; callers must start from an empty dictionary, as
    /// Awake and CleanPlayed do.
    /// </summary>
    private static void SetUpSubSteps()
    {
        substepsByStepId.Add(StepId.EQUIP_WEAPON, EQUIP_WEAPON_NUM_SUBSTEPS);
        substepsByStepId.Add(StepId.FOOD, FOOD_NUM_SUBSTEPS);
        substepsByStepId.Add(StepId.WEIGHT, WEIGHT_NUM_SUBSTEPS);
        substepsByStepId.Add(StepId.DOOR_LOCKED, DOOR_LOCKED_NUM_SUBSTEPS);        
    }

    // Clear and keep it enabled
    public static void CleanPlayed()
    {
        // Sets the enabled flag to true before anything is cleared, so tutorials replay after a
        // reset even if they had been turned off.
        SetTutorialEnabled(true);
        // The static collections exist only once an Awake has run (not in the main menu right after
        // the start); the saved step keys are deleted either way.
        if (stepsPlayed != null)
        {
            stepsPlayed.Clear();
            substepsByStepId.Clear();
            SetUpSubSteps();
        }
        for (int i = 0; i < stepIdsCache.Length; ++i)
        {
            string key = I18N_STEP_PREFIX + (int)stepIdsCache[i];
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
    }

    /// <summary>
    /// Runs after Awake has loaded the played set, so the intro is shown only on a first play or
    /// after CleanPlayed. It needs GameManager.instance.player to exist at that point.
    /// </summary>
    void Start()
    {
        PlayTutorialIfNeeded(GameManager.instance.player, StepId.INTRO);

    }

    void Update()
    {
    }
    /// <summary>
    /// Throws if called before any Awake, because stepsPlayed is still null then.
    /// </summary>
    public bool HasPlayed(StepId stepId)
    {
        return stepsPlayed.Contains(stepId);
    }

    public void PlayTutorialIfNeeded(Player p, StepId stepId)
    {
        PlayTutorialIfNeeded(p, stepId, null);
    }

    /// <summary>
    /// additionalInfo is read only by the door step; it may be a Door, a Key or a
    /// ContextualTileMenuOption. Single-part steps call AddPlayed when they show their window. A
    /// step whose condition fails stays unplayed, so a later call can try it again.
    /// </summary>
    public void PlayTutorialIfNeeded(Player p, StepId stepId, object additionalInfo)
    {
        if (isEnabled && !isShowingTutorialWindow && !HasPlayed(stepId))
        {
            switch (stepId)
            {
                case StepId.HP_LOW_DRINK_POTION_REGEN:
                    // The cast to float comes before the division; integer division would give 0
                    // for any hp below max. For example, 30 of 50 hit points gives 0.6 and
                    // qualifies.
                    float hpProportion = (float)p.hitPoints / p.maxHitPoints;
                    if (hpProportion <= 0.6f)
                    {
                        // Takes the first mapped slot on the active action bar that holds a potion
                        // whose drink effect is RecoverHealth.
                        UIActionBarSlot h = new List<UIActionBarSlot>(GameManager.instance.GetCurrentlyActiveActionBar().actionButtons).Find(x => x.HasMapping() && x.GetIDraggable() is Potion && (x.GetIDraggable() as Potion).drinkable is RecoverHealth);
                        if (h != null)
                        {
                            isShowingTutorialWindow = true;
                            actionSlot = h;
                            actionSlot.active.SetActive(true);
                            OpenTutorialWindow(stepId, GetTutorialWindowMainTextLowHealth(actionSlot.getSlotIndex()), UnMarkActionSlotCallback);
                        }
                        // Marked played even when no such slot exists, so the low-health hint
                        // fires at most once, whether or not the player had a healing potion on
                        // the bar.
                        AddPlayed(stepId);
                    }
                    break;
                case StepId.ENEMY_SIGHTED:
                    isShowingTutorialWindow = true;
                    // Reads enemiesInView[0], so callers must report this step only while at least
                    // one enemy is in view.
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextEnemySpotted(p.enemiesInView[0]), BaseCallBack);
                    AddPlayed(stepId);
                    break;
                case StepId.ABILITY:
                    // Takes the first mapped slot holding an ActiveTalent. With no such slot
                    // nothing is shown and the step stays unplayed for a later call.
                    UIActionBarSlot slot = new List<UIActionBarSlot>(GameManager.instance.GetCurrentlyActiveActionBar().actionButtons).Find(x => x.HasMapping() && x.GetIDraggable() is ActiveTalent);
                    if (slot != null)
                    {
                        actionSlot = slot;
                        actionSlot.active.SetActive(true);
                        OpenTutorialWindow(stepId, GetTutorialWindowActiveAbility(actionSlot.getSlotIndex()), UnMarkActionSlotCallback);
                        AddPlayed(stepId);
                    }
                    break;
                case StepId.EQUIP_WEAPON:
                    DoWeaponTutorial(p, stepId);
                    break;
                case StepId.GRAB_ITEM:
                    // Scans visible tiles and stops at the first one holding any item; the inner
                    // break leaves only the loop.
                    foreach (Tile t in p.canView)
                    {
                        if (t.HasAnyItem())
                        {
                            OpenTutorialWindow(stepId, GetTutorialWindowMainTextItemSpotted(t.GetItemBag()), BaseCallBack);
                            AddPlayed(stepId);
                            break;
                        }
                    }
                    break;
                case StepId.LEVELUP_CARDS:
                    // The window is opened first and the cards are highlighted after;
                    // AbilityCardsCloseCallBack removes the highlight when the window closes.
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextLevelUpAbilityCards(), AbilityCardsCloseCallBack);
                    GameManager.instance.levelUpManager.uiLevelUpHandler.uiLevelUpTalentDrawScreen.HighlightAbilityCards();
                    AddPlayed(stepId);
                    break;
                case StepId.LEVELUP_CONTEMPLATION:
                    // Same pattern as the ability cards, with ContemplationCloseCallBack removing
                    // the contemplation highlight.
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextLevelUpContemplation(), ContemplationCloseCallBack);
                    GameManager.instance.levelUpManager.uiLevelUpHandler.HighlightContemplations();
                    AddPlayed(stepId);
                    break;
                case StepId.STAIRS:
                    // Same scan as GRAB_ITEM, stopping at the first visible tile with a level
                    // change.
                    foreach (Tile t in p.canView)
                    {
                        if (t.HasLevelChange())
                        {
                            OpenTutorialWindow(stepId, GetTutorialWindowMainTextLevelChangeSpotted(), BaseCallBack);
                            AddPlayed(stepId);
                            break;
                        }
                    }
                    break;
                case StepId.INTRO:
                    isShowingTutorialWindow = true;
                    // The intro window is the one shown with the manual button (true) among the
                    // single-part steps.
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextForIntro(), true, BaseCallBack);
                    AddPlayed(stepId);
                    break;
                case StepId.FOOD:
                    DoFoodTutorial(p, stepId);
                    break;
                case StepId.WEIGHT:
                    DoWeightTutorial(p, stepId);
                    break;
                case StepId.DOOR_LOCKED:
                    DoDoorLockedTutorial(p, stepId, additionalInfo);
                    break;
                case StepId.WORLD_MAP:

                    isShowingTutorialWindow = true;
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextForWorldMap(), BaseCallBack);
                    AddPlayed(stepId);
                    break;
                // Any step id without a case throws, which includes ENEMY_WITHIN_ATTACK_RANGE, but
                // only when tutorials are enabled and that step has not been played.
                default:
                    throw new InvalidOperationException("Tutorial for " + stepId + " is not mapped");
            }
        }
    }

    /// <summary>
    /// One substep advances per qualifying call. Key route: 6 remaining gives substep 0, and the
    /// count drops to 5, 4, 3 as the player opens the inventory, picks the matching key and returns
    /// to the game; substep 3 then sets it to 0. Break route: substep 0 sets the count to 2 and
    /// runs substep 4 in the same call (leaving 1). The next call is substep 5, which ends the
    /// step.
    /// </summary>
    private void DoDoorLockedTutorial(Player p, StepId stepId, object additionalInfo)
    {
        if (additionalInfo != null && additionalInfo is Door)
        {
            lockedDoor = additionalInfo as Door;
        }
        if (lockedDoor != null)
        {
            Key.KeyType keyType = lockedDoor.GetKeyType();
            // Find a key to firstify
            List<Item> keys = p.GetItemsByType(ItemType.Key);
            Key itemToDjindjic = null;
            // Loops over every key and keeps the last one matching the door's type; any match is
            // enough for the checks below.
            foreach (Key k in keys)
            {
                if (k.GetKeyType() == keyType)
                {
                    itemToDjindjic = k;
                }
            }
            // A door that cannot be opened with a carried key and is indestructible is skipped,
            // and the step stays unplayed.
            if (itemToDjindjic != null || !lockedDoor.isIndestructible) // : you can only teach to deal with locked doors if you have the key or if the door is breakable with attacks
            {
                // Turns the remaining count into a 0-based substep index, for example 6 − 4 = 2.
                int subStep = DOOR_LOCKED_NUM_SUBSTEPS - substepsByStepId[StepId.DOOR_LOCKED];
                if (subStep == 0)
                {
                    if (itemToDjindjic != null)  // : if you have the key to the door you're stuck in, then show the normal sequence to open it
                    {
                        OpenTutorialWindow(stepId, GetTutorialWindowMainTextForDoorLocked(subStep), true, BaseCallBack);
                        lockedDoor.Flash();
                        substepsByStepId[StepId.DOOR_LOCKED] -= 1;
                    }
                    else // : if you are unfortunately in a place where you can't proceed with a locked door due to not having the key, but it's also not indestructible, then you need
                         // to attack the damned thing instead.  jump to the 4th substep, which is the one that teaches you to attack the door to break it
                    {
                        // Overwrites the local index so the substep 4 check below runs in this
                        // same call and shows the attack text at once.
                        subStep = 4; // move you to the final phase where you're asked to attack the door to break it
                        // 6 − 4 = 2 remaining. After substep 4 decrements it to 1, the next call
                        // computes 6 − 1 = 5.
                        substepsByStepId[StepId.DOOR_LOCKED] = DOOR_LOCKED_NUM_SUBSTEPS - subStep; // advance the turn ocunter to the 5th substep, which you cannot yet hit until you actually find the damned door to attack
                    }

                }
                // Uses if rather than else if, so after substep 0 this is checked in the same
                // call, but with the local index still 0 it does not match.
                if (subStep == 1 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory)
                {
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextForDoorLocked(subStep), true, BaseCallBack);
                    substepsByStepId[StepId.DOOR_LOCKED]--;
                    // itemToDjindjic is non-null on this route because substep 1 is reached only
                    // through the key branch of substep 0.
                    GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.FlashKeyUI(itemToDjindjic);
                }
                else if (subStep == 2 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory && additionalInfo is Key && (additionalInfo as Key).GetKeyType() == itemToDjindjic.GetKeyType())
                {

                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextForDoorLocked(subStep), true, BaseCallBack);
                    substepsByStepId[StepId.DOOR_LOCKED]--;
                    GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.StopFlashingKeyUI(itemToDjindjic);
                    GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.FlashUseButton();
                }
                else if (subStep == 3 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.InGame)
                {
                    GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.StopFlashingUseButton();
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextForDoorLocked(subStep), true, BaseCallBack);
                    // Sets the count straight to 0 rather than decrementing, which ends the key
                    // route and skips the break-route substeps 4 and 5.
                    substepsByStepId[StepId.DOOR_LOCKED] = 0;
                }
                // Checked with a separate if so it can run in the same call right after substep 0
                // jumps the index to 4.
                if (subStep == 4 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.InGame)
                {
                    OpenTutorialWindow(stepId, GetTutorialWindowMainTextForDoorLocked(subStep), true, BaseCallBack);
                    lockedDoor.Flash();
                    substepsByStepId[StepId.DOOR_LOCKED] -= 1;
                }
                else if (subStep == 5)
                {
                    // The attack hint is shown only when the caller passes the tile-menu option,
                    // so that button can be flashed.
                    if (GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.InContextualTileMenu && additionalInfo != null && additionalInfo is ContextualTileMenuOption)
                    {
                        OpenTutorialWindow(stepId, GetTutorialWindowMainTextForDoorLocked(subStep), true, BaseCallBack);
                        lockedDoor.StopFlashing();
                        ContextualTileMenuOption opt = additionalInfo as ContextualTileMenuOption;
                        opt.FlashButton();
                        substepsByStepId[StepId.DOOR_LOCKED] -= 1;
                    }
                    else if (lockedDoor.IsOpenOrBroken())
                    {
                        lockedDoor.StopFlashing();
                        substepsByStepId[StepId.DOOR_LOCKED] -= 1;
                    }
                }
                if (substepsByStepId[StepId.DOOR_LOCKED] <= 0)
                {
                    AddPlayed(stepId);
                }
            }
        }


    }

    /// <summary>
    /// Substep 0 waits until the weight status is Encumbered, and substep 1 waits for the inventory
    /// screen. Substep 2 runs on the next call in any state; it stops the flashing with no window
    /// and ends the step.
    /// </summary>
    private void DoWeightTutorial(Player p, StepId stepId)
    {
        int subStep = WEIGHT_NUM_SUBSTEPS - substepsByStepId[StepId.WEIGHT];
        if (subStep == 0 && Formulas.GetStatusForWeight(p) == StatusEffect.Id.Encumbered)
        {
            OpenTutorialWindow(stepId, GetTutorialWindowMainTextForWeight(subStep), BaseCallBack);
            substepsByStepId[StepId.WEIGHT]--;
        }
        else if (subStep == 1 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory)
        {
            OpenTutorialWindow(stepId, GetTutorialWindowMainTextForWeight(subStep), BaseCallBack);
            substepsByStepId[StepId.WEIGHT]--;
            GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.FlashWeightUI();
        }
        else if (subStep == 2)
        {
            GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.StopFlashingWeightUI();
            substepsByStepId[StepId.WEIGHT]--;
        }
        if (substepsByStepId[StepId.WEIGHT] <= 0)
        {
            AddPlayed(stepId);
        }
    }

    /// <summary>
    /// Same three-part pattern as the weight step. Substep 0 waits for hunger, and substep 1 needs
    /// the inventory open with a food item shown. Substep 2 runs on any later call, stops the
    /// flashing and ends the step.
    /// </summary>
    private void DoFoodTutorial(Player p, StepId stepId)
    {
        int subStep = FOOD_NUM_SUBSTEPS - substepsByStepId[StepId.FOOD];
        if (subStep == 0 && p.IsHungry())
        {
            OpenTutorialWindow(stepId, GetTutorialWindowMainTextForFood(subStep), BaseCallBack);
            substepsByStepId[StepId.FOOD]--;
        }
        else if (subStep == 1 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory && GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.HasItemType(ItemType.Food))
        {
            OpenTutorialWindow(stepId, GetTutorialWindowMainTextForFood(subStep), BaseCallBack);
            substepsByStepId[StepId.FOOD]--;
            GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.FlashPathToFood();
        }
        else if (subStep == 2)
        {
            substepsByStepId[StepId.FOOD]--;
            GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.StopFlashPathToFood();
        }
        if (substepsByStepId[StepId.FOOD] <= 0)
        {
            AddPlayed(stepId);
        }
    }

    /// <summary>
    /// Substep 0 fires once a usable weapon is carried. Substep 1 fires when the inventory is open,
    /// and substep 2 once a usable weapon is equipped there. That last one ends the step.
    /// </summary>
    private void DoWeaponTutorial(Player p, StepId stepId)
    {
        // Keeps the first ammo found per weapon type. It lets a ranged weapon count only when
        // matching ammo is carried, and it supplies the ammo to flash in substep 1.
        Dictionary<WeaponType, Ammo> ammoByWeaponType = new Dictionary<WeaponType, Ammo>();
        foreach (Item item in p.items.Keys)
        {
            if (item is Ammo)
            {
                Ammo ammo = item as Ammo;
                if (!ammoByWeaponType.ContainsKey(ammo.GetWeaponTypeItsUsed()))
                {
                    ammoByWeaponType.Add(ammo.GetWeaponTypeItsUsed(), item as Ammo);
                }
            }
        }

        int subStep = EQUIP_WEAPON_NUM_SUBSTEPS - substepsByStepId[StepId.EQUIP_WEAPON];
        // Substep 2 is handled on its own. Outside the inventory, substep 2 falls into the else
        // branch, where neither inner case matches, so nothing happens.
        if (subStep == 2 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory)
        {
            CurrentlyEquiped eq = GameManager.instance.player.currentlyEquiped;
            // Staffs and melee weapons other than bare hands count on their own; a ranged weapon
            // also needs enough ammo.
            if (eq.HasMeleeWeaponOtherThanHandsEquiped()
                || eq.HasStaffEquiped()
                || (eq.HasRangedWeaponsEquiped() && eq.HasEnoughAmmo()))
            {
                // The name shown and the item un-flashed come from the right-hand slot, which is
                // assumed here to hold the weapon that satisfied the check.
                Weapon w = eq.GetEquiped(BodyPart.RightHand) as Weapon;
                OpenTutorialWindow(stepId, GetTutorialWindowWeaponGrabed(w, subStep), BaseCallBack);
                substepsByStepId[StepId.EQUIP_WEAPON]--;
                if (w is RangedWeapon && eq.HasEnoughAmmo())
                {
                    Ammo ammo = eq.GetAmmo();
                    GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.StopFlashPathToWeapon(w, ammo);
                }
                else
                {
                    GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.StopFlashPathToWeapon(w);
                }
            }
        }
        else
        {
            foreach (Item item in p.items.Keys)
            {
                // Checks carried items in dictionary order and acts only on the first usable
                // weapon with a count above zero; the break below stops the loop after it.
                if (item is OneHandedWeapon || item is TwoHandedWeapon || (item is RangedWeapon && ammoByWeaponType.ContainsKey((item as RangedWeapon).GetWeaponType())) || item is Staff)
                {

                    // An entry with a count of zero does not count as carrying the weapon, and the
                    // scan moves on.
                    if (p.items[item].Count > 0)
                    {
                        if (subStep == 0)
                        {
                            OpenTutorialWindow(stepId, GetTutorialWindowWeaponGrabed(item as Weapon, subStep), BaseCallBack);
                            substepsByStepId[stepId]--;
                        }
                        else if (subStep == 1 && GameManager.instance.stateInputHandler.GetCurrentGameState() == GameState.Inventory)
                        {
                            OpenTutorialWindow(stepId, GetTutorialWindowWeaponGrabed(item as Weapon, subStep), BaseCallBack);
                            substepsByStepId[stepId]--;
                            if (item is RangedWeapon)
                            {
                                // This lookup cannot miss, because the filter above only lets a
                                // ranged weapon through when its weapon type is in the ammo
                                // dictionary.
                                Ammo ammo = ammoByWeaponType[(item as RangedWeapon).GetWeaponType()];
                                GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.FlashPathToWeapon(item as Weapon, ammo);
                            }
                            else
                            {
                                GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.FlashPathToWeapon(item as Weapon);
                            }
                        }
                        break;
                    }
                }

            }
        }
        if (substepsByStepId[StepId.EQUIP_WEAPON] <= 0)
        {
            AddPlayed(stepId);
        }
    }

    /// <summary>
    /// The value saved under the key is the step number itself; Awake only checks that the key
    /// exists.
    /// </summary>
    private void AddPlayed(StepId stepId)
    {
        stepsPlayed.Add(stepId);
        string key = I18N_STEP_PREFIX + (int)stepId;
        PlayerPrefs.SetInt(key, (int)stepId);
        totalStepsPlayed++;
    }

    public static void SetTutorialEnabled(bool enabled)
    {
        isEnabled = enabled;
    }

    private void OpenTutorialWindow(StepId stepId, string text, Action closeCallback)
    {
        OpenTutorialWindow(stepId, text, false, closeCallback);
    }
    /// <summary>
    /// If this step already has a window, that window is destroyed and replaced, so repeated
    /// substeps never stack windows for the same step.
    /// </summary>
    private void OpenTutorialWindow(StepId stepId, string text, bool showManualBtn, Action closeCallback)
    {
        if (tutorialwindowsByStepId.ContainsKey(stepId))
        {
            GameObject win = tutorialwindowsByStepId[stepId];
            tutorialwindowsByStepId.Remove(stepId);
            Destroy(win);
        }
        GameObject go = Instantiate(tutorialWindowPrefab);
        // The inset calls zero the size and offset; the anchors then place the window over the
        // right 28% of the container's width, from 20% to 85% of its height.
        go.transform.SetParent(tutorialContainer.transform);
        (go.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 0f);
        (go.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 0f);
        (go.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0f);
        (go.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0f);
        (go.transform as RectTransform).anchorMax = new Vector2(0.98f, 0.85f);
        (go.transform as RectTransform).anchorMin = new Vector2(0.7f, 0.2f);
        // Resets the scale after SetParent, because reparenting under a scaled canvas can change
        // localScale.
        go.transform.localScale = new Vector3(1, 1, 1);
        UITutorialWindow window = go.GetComponent<UITutorialWindow>();
        window.SetUp(text, showManualBtn, closeCallback);
        tutorialwindowsByStepId.Add(stepId, go);
    }

    /// <summary>
    /// The 8 is FOOD's enum value. Substep 0 places the inventory key binding between fragments 0
    /// and 1, and substep 1 uses fragment 2. Any other substep returns an empty string.
    /// </summary>
    private string GetTutorialWindowMainTextForFood(int subStep)
    {
        string I18N_MAIN_PREFIX = I18N_STEP_PREFIX + 8 + ".";
        string text = string.Empty;
        if (subStep == 0)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 0);
            text += InputValue.GetKeyBindingsTranslated(InputGameAction.ViewInventory.GetInputValue());
            text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 1);
        }
        else if (subStep == 1)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 2);
        }
        return text;

    }

    /// <summary>
    /// The 9 is WEIGHT's enum value. The fragment layout matches the food text: 0, the inventory
    /// key, 1 for substep 0, and 2 for substep 1.
    /// </summary>
    private string GetTutorialWindowMainTextForWeight(int subStep)
    {
        string I18N_MAIN_PREFIX = I18N_STEP_PREFIX + 9 + ".";
        string text = string.Empty;
        if (subStep == 0)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 0);
            text += InputValue.GetKeyBindingsTranslated(InputGameAction.ViewInventory.GetInputValue());
            text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 1);
        }
        else if (subStep == 1)
        {
            text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 2);
        }
        return text;

    }
    /// <summary>
    /// The 12 is WORLD_MAP's enum value; the text is the single fragment 0.
    /// </summary>
    private string GetTutorialWindowMainTextForWorldMap()
    {
        string I18N_MAIN_PREFIX = I18N_STEP_PREFIX + 12 + ".";
        string text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 0);
        return text;

    }

    /// <summary>
    /// The 7 is INTRO's enum value. The four movement bindings are listed in parentheses after
    /// fragment 0, and the character-info binding sits between fragments 1 and 2.
    /// </summary>
    private string GetTutorialWindowMainTextForIntro()
    {
        string I18N_MAIN_PREFIX = I18N_STEP_PREFIX + 7 + ".";
        string text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 0);
        text += "(" + InputValue.GetKeyBindingsTranslated(InputGameAction.MoveUp.GetInputValue())
            + ", " + InputValue.GetKeyBindingsTranslated(InputGameAction.MoveRight.GetInputValue())
            + ", " + InputValue.GetKeyBindingsTranslated(InputGameAction.MoveDown.GetInputValue())
            + ", " + InputValue.GetKeyBindingsTranslated(InputGameAction.MoveLeft.GetInputValue()) + ")";
        text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 1);
        text += InputValue.GetKeyBindingsTranslated(InputGameAction.ViewCharacterInfo.GetInputValue());
        text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 2);
        return text;

    }

    /// <summary>
    /// The 10 is DOOR_LOCKED's enum value. Substeps 1 to 4 map to fragments 2 to 5, so fragment
    /// index = substep + 1. Substeps 0 and 5 each wrap a key binding between two fragments.
    /// </summary>
    private string GetTutorialWindowMainTextForDoorLocked(int subStep)
    {
        string I18N_MAIN_PREFIX = I18N_STEP_PREFIX + 10 + ".";
        string text = string.Empty;
        if (subStep == 0)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 0);
            text += InputValue.GetKeyBindingsTranslated(InputGameAction.ViewInventory.GetInputValue());
            text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 1);
        }
        else if (subStep == 1)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 2);
        }
        else if (subStep == 2)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 3);
        }
        else if (subStep == 3)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 4);
        }
        else if (subStep == 4)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 5);
        }
        else if (subStep == 5)
        {
            text = LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 6);
            text += InputValue.GetKeyBindingsTranslated(InputGameAction.Kick.GetInputValue());
            text += LanguageManager.Instance.GetTextValue(I18N_MAIN_PREFIX + 7);
        }
        return text;

    }

    /// <summary>
    /// The 11 is LEVELUP_CONTEMPLATION's enum value; the text is one fragment.
    /// </summary>
    private string GetTutorialWindowMainTextLevelUpContemplation() {
        var s = I18N_STEP_PREFIX + 11 + ".";
        string text = LanguageManager.Instance.GetTextValue(s + 0);
        return text;

    }
    /// <summary>
    /// The 6 is LEVELUP_CARDS's enum value; the text is one fragment.
    /// </summary>
    private string GetTutorialWindowMainTextLevelUpAbilityCards()
    {
        var s = I18N_STEP_PREFIX + 6 + ".";
        string text = LanguageManager.Instance.GetTextValue(s + 0);
        return text;

    }

    /// <summary>
    /// The 3 is STAIRS's enum value; the change-level binding is placed between fragments 0 and 1.
    /// </summary>
    private string GetTutorialWindowMainTextLevelChangeSpotted()
    {
        var s = I18N_STEP_PREFIX + 3 + ".";
        string text = LanguageManager.Instance.GetTextValue(s + 0);
        text += InputValue.GetKeyBindingsTranslated(InputGameAction.ChangeLevel.GetInputValue());
        text += LanguageManager.Instance.GetTextValue(s + 1);
        return text;
    }

    /// <summary>
    /// Shows the binding of the slot the ability sits in, then the talent-info binding, and closes
    /// with a literal ")."; fragment 1 is expected to open that parenthesis.
    /// </summary>
    private string GetTutorialWindowActiveAbility(int slotIndex)
    {
        string keyBinding = InputValue.GetKeyBindingsTranslated(GameManager.instance.GetCurrentlyActiveActionBar().GetInputValueForSlot(slotIndex));
        var s = I18N_STEP_PREFIX + 5 + ".";
        string text = LanguageManager.Instance.GetTextValue(s + 0);
        text += keyBinding;
        text += LanguageManager.Instance.GetTextValue(s + 1);
        text += InputValue.GetKeyBindingsTranslated(InputGameAction.ViewTalentInfo.GetInputValue());
        text += ").";
        return text;
    }

    /// <summary>
    /// The 0 is HP_LOW_DRINK_POTION_REGEN's enum value. The text gives the potion slot's binding,
    /// then fragment 1, and ends with the rest binding.
    /// </summary>
    private string GetTutorialWindowMainTextLowHealth(int slotIndex)
    {
        string keyBinding = InputValue.GetKeyBindingsTranslated(GameManager.instance.GetCurrentlyActiveActionBar().GetInputValueForSlot(slotIndex));
        var s = I18N_STEP_PREFIX + 0 + ".";
        string text = LanguageManager.Instance.GetTextValue(s + 0);
        text += keyBinding + LanguageManager.Instance.GetTextValue(s + 1);
        text += InputValue.GetKeyBindingsTranslated(InputGameAction.Rest.GetInputValue());
        return text;
    }

    /// <summary>
    /// Relies on actionSlot still holding the slot lit when this window opened.
    /// </summary>
    private void UnMarkActionSlotCallback()
    {
        BaseCallBack();
        actionSlot.active.SetActive(false);
    }

    /// <summary>
    /// Every close callback runs this, so the open-window flag is always cleared before any extra
    /// cleanup runs.
    /// </summary>
    private void BaseCallBack()
    {
        isShowingTutorialWindow = false;
        GameManager.instance.player.UpdateRendersAndUI();
    }
    private void ContemplationCloseCallBack() {
        BaseCallBack();
        GameManager.instance.levelUpManager.uiLevelUpHandler.StopHighlightingContemplations();

    }
    private void AbilityCardsCloseCallBack()
    {
        BaseCallBack();
        GameManager.instance.levelUpManager.uiLevelUpHandler.uiLevelUpTalentDrawScreen.StopHighlightingAbilityCards();

    }

    /// <summary>
    /// The 4 is ENEMY_SIGHTED's enum value; the enemy's translated name goes between fragments 0
    /// and 1.
    /// </summary>
    private string GetTutorialWindowMainTextEnemySpotted(Entity enemy)
    {
        var s = I18N_STEP_PREFIX + 4 + ".";
        string text = LanguageManager.Instance.GetTextValue(s + 0);
        text += enemy.GetTranslatedName();
        text += LanguageManager.Instance.GetTextValue(s + 1);
        return text;

    }

    /// <summary>
    /// The 1 is GRAB_ITEM's enum value. Fragment 0 is used when the bag holds more than one item
    /// and fragment 1 otherwise. Building the text also makes the bag flash.
    /// </summary>
    private string GetTutorialWindowMainTextItemSpotted(ItemBag itemBag)
    {
        var s = I18N_STEP_PREFIX + 1 + ".";
        string text = string.Empty;
        if (itemBag.GetAmount() > 1)
        {
            text = LanguageManager.Instance.GetTextValue(s + 0);
        } else
        {
            text = LanguageManager.Instance.GetTextValue(s + 1);
        }
        text += InputValue.GetKeyBindingsTranslated(InputGameAction.PickItem.GetInputValue());
        text += LanguageManager.Instance.GetTextValue(s + 2);
        itemBag.Flash();
        return text;

    }

    /// <summary>
    /// The 2 is EQUIP_WEAPON's enum value. Substep 0 names the weapon and adds the inventory
    /// binding. Substep 1 names it again and adds fragment 3 for ranged weapons, and substep 2 uses
    /// fragment 4. The last two end with "!".
    /// </summary>
    private string GetTutorialWindowWeaponGrabed(Weapon w, int substep)
    {
        string text = string.Empty;
        var s = I18N_STEP_PREFIX + 2 + ".";
        if (substep == 0)
        {
            text = LanguageManager.Instance.GetTextValue(s + 0);
            text += w.GetTranslatedName();
            text += LanguageManager.Instance.GetTextValue(s + 1);
            text += InputValue.GetKeyBindingsTranslated(InputGameAction.ViewInventory.GetInputValue());
        }
        else if (substep == 1)
        {
            text += LanguageManager.Instance.GetTextValue(s + 2);
            text += w.GetTranslatedName();
            if (w is RangedWeapon)
            {
                text += LanguageManager.Instance.GetTextValue(s + 3);
            }
            text += "!";
        }
        else if (substep == 2) {
            text += LanguageManager.Instance.GetTextValue(s + 4);
            text += w.GetTranslatedName();
            text += "!";
        }
        return text;

    }
}

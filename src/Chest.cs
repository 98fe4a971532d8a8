/*
 * Runs a chest tile interactable that may be locked with a randomly chosen key type. Awake loads
 * the chest's per-type config, and SetUpChest rolls its key type and locked state. Interact opens
 * an unlocked chest, auto-unlocks it when that option is enabled and the player holds a matching
 * key, or otherwise plays a locked sound and names the needed key. OpenChest pauses the actor's
 * scheduling while it animates and, only on the first opening, generates one item from level and
 * config values and drops it on the tile. State is saved through PersistentInfo and copied onto a
 * fresh chest by MoveTo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Key;

public class Chest : TileNearbyInteractable, IUnlockable {

    /// <summary>
    /// Save data for the chest; chestConfig is not stored, since Awake looks it up from chestType.
    /// </summary>
    public class PersistentInfo {
        public bool isLocked;
        public bool isOpen;
        public ChestType chestType;
        public bool wasLooted;
        public KeyType keyType;
    }

    private static readonly string I18N_CHEST = "chest.";
    private static readonly string I18N_CHEST_LOCKED = "chest.succesfully.locked";
    private static readonly string I18N_CHEST_UNLOCKED = "chest.succesfully.unlocked";
    /// <summary>
    /// This prefix and the suffix below wrap the translated key name in the locked-chest message.
    /// </summary>
    private static readonly string CHEST_LOCKED_INFO_PREFIX = "chest.locked.0";
    private static readonly string CHEST_LOCKED_INFO_SUFIX = "chest.locked.1";
    private static readonly string I18N_CHEST_IS_EMPTY = "chest.is.empty";

    [System.Serializable]
    public enum ChestType
    {
        Wooden, Epic
    }

    /// <variables> ____________________________________________________________________________________________________ </variables> ///
    
    public bool isLocked = false;
    public bool isOpen = false;
    public bool wasLooted = false;
    public ChestType chestType;
    /// <summary>
    /// Chosen in SetUpChest and exposed only through GetKeyType and the save data.
    /// </summary>
    private KeyType keyTypeToUnlock;
    public AudioClip lockedChestAudio;
    public AudioClip audioOpenChest;
    public AudioClip audioCloseChest;
    public AudioSource audioSource;
    public Animator animator;
    /// <summary>
    /// Set by ChestInitialState to the static open or closed sprite while the animator sits in its
    /// initial state.
    /// </summary>
    public SpriteRenderer noneAnimatorSpriteRenderer;

    [HideInInspector] public TileInteractableManager.ChestConfig chestConfig;

    /// <constructors constructors="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </constructors> ///

    /// <prepare prepare="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </prepare> ///

    void Awake() {
        // The config is chosen by the chestType set on the component.
        chestConfig = GameManager.instance.tileInteractableManager.GetChestConfig(chestType);
    }

    /// <summary>
    /// Example: with chanceToNotBeLocked 0.7, a roll below 0.7 leaves the chest unlocked, so about
    /// 70% of chests start open to anyone. A key type is picked even for unlocked chests, so Lock
    /// can use it later.
    /// </summary>
    public void SetUpChest(float chanceToNotBeLocked) {
        KeyType[] keyTypes = chestConfig.keyTypes;
        // The integer Random.Range excludes its maximum, so any index of keyTypes can be picked.
        keyTypeToUnlock = keyTypes[Random.Range(0, keyTypes.Length)];
        if (Random.value < chanceToNotBeLocked) {
            isLocked = false;
        } else {
            isLocked = true;
        }
        isOpen = false;
        wasLooted = false;
    }

    /// <monoLogic monoLogic="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </monoLogic> ///

    void Start() {
        // Both the animated sprite and the static sprite get the same interactable sorting
        // priority.
        SortingLayersHelper.UpdateSortingLayers(animator.gameObject, transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
        SortingLayersHelper.UpdateSortingLayers(noneAnimatorSpriteRenderer.gameObject, transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
    }

    void Update() {
        
    }

    /// <prepare-specific prepare-specific="IUnlockable"> ____________________________________________________________________________________________________ </prepare-specific> ///

    public KeyType GetKeyType()
    {
        return keyTypeToUnlock;
    }

    /// <Behaviour-specific Behaviour-specific="IUnlockable"> ____________________________________________________________________________________________________ </Behaviour-specific> ///

    public void UnLock(Entity actor) {
        if (actor is Player) {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_CHEST_UNLOCKED);
        }
        isLocked = false;
        audioSource.clip = chestConfig.lockAudio;
        audioSource.Play();
    }

    public void Lock(Entity actor) {
        // Locking first closes an open chest, which here only clears isOpen.
        if (isOpen) {
            CloseChest(actor);
        }
        if (actor is Player) {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_CHEST_LOCKED);
        }
        isLocked = true;
        audioSource.clip = chestConfig.lockAudio;
        audioSource.Play();
    }

    public bool IsLocked() {
        return isLocked;
    }

    public bool CanBeUnlocked() {
        // Every chest accepts unlock attempts.
        return true;
    }

    public string GetTranslatedName() {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_CHEST + id.ToString());
    }

    public int GetDificultyLevel() {
        // Scales dungeon danger by the config modifier; for example, danger 4 with modifier 1.5
        // gives 6.
        return Mathf.RoundToInt(GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel * chestConfig.unlockingDificultyModifier);
    }


    /// <interactable interactable="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </interactable> ///

    public override bool CanInteract(Entity actor, bool informWhenCantInteract) {
        // An open chest refuses interaction, so each chest opens once until something clears
        // isOpen.
        return base.CanInteract(actor, informWhenCantInteract) && !isOpen;
    }

    public override bool Interact(Entity actor) {
        // Only players can open chests; other entities get false.
        if (CanInteract(actor, false) && actor is Player) {
            if (isLocked) {
                Key key = Key.GetTemplateFor(keyTypeToUnlock);
                // Auto-unlock needs the global option turned on and a key of the exact template
                // for this chest's key type.
                if (Key.IsAutoUnlockUnlockablesEnabled() && actor.HasItemWithTemplate(key)) {
                    Key sameTypeKey = actor.GetAnyItemOfThisTemplate(key) as Key;
                    sameTypeKey.TryToOpenAndUpdate(actor, location);
                    actor.uiDynamicWorldTextGroup.GenericInformValue(SmartLocalization.LanguageManager.Instance.GetTextValue(Key.I18N_USED_AUTO_UNLOCK_PREFIX) + Key.GetTranslationFor(keyTypeToUnlock));
                    StartCoroutine(OpenChest(actor));
                    return true;
                } else {
                    // With no usable key, the locked sound plays and the player is told which key
                    // type is needed.
                    audioSource.clip = lockedChestAudio;
                    audioSource.Play();
                    if (actor is Player) {
                        string message = SmartLocalization.LanguageManager.Instance.GetTextValue(CHEST_LOCKED_INFO_PREFIX);
                        message = message + Key.GetTranslationFor(keyTypeToUnlock) + SmartLocalization.LanguageManager.Instance.GetTextValue(CHEST_LOCKED_INFO_SUFIX);
                        actor.uiDynamicWorldTextGroup.GenericInformValue(message);
                    }
                    return false;
                }
            } else {
                if (!isOpen) {
                    StartCoroutine(OpenChest(actor));
                    return true;
                } else {
                    return false;
                }
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// The actor's scheduling is locked for the whole coroutine so it does not act while the chest
    /// opens. The two try blocks log errors instead of ending the coroutine, so an error inside
    /// them still reaches the unlock at the end.
    /// </summary>
    private IEnumerator OpenChest(Entity actor) {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        try {
            animator.SetTrigger("ToggleState");
            audioSource.clip = audioOpenChest;
            audioSource.Play();
            isOpen = true;
        } catch (System.Exception ex) {
            Debug.LogError(ex);
        }
        // Waits half a second only when the graphics manager says the animation should be shown
        // for the actor's tile.
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, null)) {
            yield return new WaitForSeconds(0.5f);
        }
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.OPEN_CHEST, location.transform.position);
        try {
            if (!wasLooted) {
                // The flag is set before generating loot, so even a failed generation counts as
                // looted and later openings only report empty.
                wasLooted = true;
                LevelMetaInfo levelInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
                // The config bounds are integers and the maximum is excluded; for example, item
                // level 10 with bounds 1 and 3 gives 11 or 12.
                int chestItemLevel = levelInfo.dungeonItemLvl + Random.Range(chestConfig.minPlusItemLvl, chestConfig.maxPlusItemLvl);
                int chestModLevel = levelInfo.dungeonDangerLevel + Random.Range(chestConfig.minPlusModLvl, chestConfig.maxPlusModLvl);
                List<ItemType> chestTypes = null;
                // Epic chests draw from the actor class's favored item types with modifier 8,
                // while other chests draw from all armor and weapon types with modifier 25.
                float chestItemTypeModifier = 3.0f;
                if (chestType == ChestType.Epic) {
                    chestTypes = new List<ItemType>();
                    chestTypes.AddRange(actor.entityClass.GetFavoredItemTypes());
                    chestItemTypeModifier = 8.0f;
                } else {
                    chestTypes = new List<ItemType>();
                    chestTypes.AddRange(ItemType.ARMOR_ITEM_TYPES);
                    chestTypes.AddRange(ItemType.WEAPON_ITEM_TYPES);
                    chestItemTypeModifier = 25.0f;
                }
                Item item = GameManager.instance.ig.CreateNewItem(chestItemLevel, chestModLevel, 0.2f, chestTypes, chestItemTypeModifier);
                if (item != null) {
                    location.AddItem(item);
                } else {
                    // If generation returns no item, the actor is told the chest is empty.
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_CHEST_IS_EMPTY);
                }
                if (actor is Player) {
                    AchievementManager.Instance().UpdateTreasureHunterAchievement(GameManager.instance.currentGameInfo.gameTimestamp);
                }
            } else {
                actor.uiDynamicWorldTextGroup.GenericInform(I18N_CHEST_IS_EMPTY);
            }
        } catch (System.Exception ex) {
            Debug.LogError(ex);
        }
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    /// <summary>
    /// Only clears the flag, with no animation or sound.
    /// </summary>
    private void CloseChest(Entity actor) {
        isOpen = false;
    }

    /// <event event="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </event> ///



    /// <persisentData persisentData="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </persisentData> ///

    public override object GetPersistantInformation() {
        return new PersistentInfo {
            isLocked = this.isLocked,
            isOpen = this.isOpen,
            chestType = this.chestType,
            wasLooted = this.wasLooted,
            keyType = this.keyTypeToUnlock
        };
    }

    /// <summary>
    /// Restores the fields only; chestConfig is not fetched again here.
    /// </summary>
    public override void SetUpPersistantInformation(object persistentInformation) {
        this.isLocked = (persistentInformation as PersistentInfo).isLocked;
        this.isOpen = (persistentInformation as PersistentInfo).isOpen;
        this.chestType = (persistentInformation as PersistentInfo).chestType;
        this.wasLooted = (persistentInformation as PersistentInfo).wasLooted;
        this.keyTypeToUnlock = (persistentInformation as PersistentInfo).keyType;
    }

    public void MoveTo(Tile currentLocation, Tile location) {
        // Builds a new chest of the same interactable id on the target tile and copies the lock,
        // open, key and looted state onto it. chestType and the config come from the new chest
        // itself. The new chest is added before the old tile's interactable is removed.
        Chest newChest = GameManager.instance.tileInteractableManager.CreateNewInteractable(location, GetInteractableId()) as Chest;
        newChest.isLocked = this.isLocked;
        newChest.isOpen = this.isOpen;
        newChest.keyTypeToUnlock = this.keyTypeToUnlock;
        newChest.wasLooted = this.wasLooted;
        location.AddInteractable(newChest);
        currentLocation.RemoveInteractable();
    }
}

/*
 * Drives a dungeon door that sits on a Tile and moves between the Closed, Open, Locked and Broken
 * states. The static Create overloads choose an orientation from the neighbouring obstructions,
 * instantiate the prefab for the chosen graphics and call SetUpDoor, which registers the door on
 * its tile. The Force methods perform the actual transitions: they toggle the blocking collider,
 * make the tile refresh its neighbours' obstruction and wall rendering, play a sound and refresh
 * the player's line of sight 0.2 seconds later. OpenDoor, CloseDoor, Lock, KickDoor and
 * DamageWithSpellDoor add the gameplay rules and on-screen messages. Every frame, Update breaks
 * the door once a flanking wall is gone, and a visible shadow gate marks its unexplored
 * surroundings as explored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Door : MonoBehaviour, IUnlockable, IDescribable, ILightBlocking, IActivableByLever
{
    public enum DoorGraphics
    {
        Legacy,
        Wooden,
        Special,
        ShadowGate
    }

    public enum DoorState
    {
        DoorClosed,
        DoorOpen,
        Locked,
        Broken
    }

    /// <summary>
    /// The explicit values order the door types; SetUpDoor reports the vertical case to the
    /// animator as the isVerticalDoor flag.
    /// </summary>
    public enum DoorType
    {
        DoorIsVertical = 0,
        DoorIsHorizontal = 1
    }

    /// <summary>
    /// These strings are localization keys. They are resolved through LanguageManager or passed to
    /// GenericInform, never shown as they are.
    /// </summary>
    private static readonly string I18N_DOOR = "door";
    private static readonly string I18N_DOOR_LOCKED = "door.succesfully.locked";
    private static readonly string I18N_DOOR_UNLOCKED = "door.succesfully.unlocked";
    private static readonly string I18N_DOOR_INDESTRUCTIBLE = "door.indestructible";
    private static readonly string I18N_DOOR_NOT_UNLOCKABLE = "door.not.unlockable";
    private static readonly string I18N_DOOR_HAS_ENTITY = "door.blocked";
    private static readonly string DOOR_LOCKED_INFO_PREFIX = "door.locked.0";
    private static readonly string DOOR_LOCKED_INFO_SUFIX = "door.locked.1";

    public static readonly string I18N_BROKEN_DOOR = "describe.door.broken";
    public static readonly string I18N_OPEN_DOOR = "describe.door.open";
    public static readonly string I18N_CLOSED_DOOR = "describe.door.closed";
    public static readonly string I18N_DOOR_UNCONVENTIONAL_LOOKED_DOOR = "describe.door.unconvetional.lock";
    public static readonly string I18N_DOOR_SEEMS_LOOKED_0 = "describe.door.locked.0";
    public static readonly string I18N_DOOR_SEEMS_LOOKED_1 = "describe.door.locked.1";

    public Vector3 verticalBreackedDoorAdjustment;
    /// <summary>
    /// This collider is enabled only while the door blocks passage (Closed or Locked), and it is
    /// disabled when the door opens or breaks.
    /// </summary>
    public BoxCollider2D collider2D;

    public SpriteRenderer idleRenderer;
    public Transform animatorTransform;
    public AudioSource audioSource;
    public AudioClip openDoorAudio;
    public AudioClip closeDoorAudio;
    public AudioClip lockedDoorAudio;
    public AudioClip breaksDoorAudio;
    public AudioClip lockUnlockDoorAudio;
    public Sprite spriteVerticalOpen;
    public Sprite spriteVerticalClosed;
    public Sprite spriteHorizontalOpen;
    public Sprite spriteHorizontalClosed;
    public Sprite spriteBrokenVertical;
    public Sprite spriteBrokenHorizontal;
    public Animator animator;
    //Info
    public bool canNotBeUnlocked;
    public int baseLevel;
    public bool isSpecial;
    public bool mirrorDoor;
    public DoorType doorType;
    public DoorGraphics doorGraphics;
    public DoorState doorState;
    /// <summary>
    /// Set once by SetUpDoor; Update and every state change dereference it, so a door must be set
    /// up before its first frame.
    /// </summary>
    private Tile tile;
    public Key.KeyType keyType;
    public bool isIndestructible;
    public Outline outline;

    /// <summary>
    /// Keeps OutlineDoorCoroutine looping; clearing it ends the loop at its next wake-up.
    /// </summary>
    private bool doFlashing;

    // Use this for initialization
    private void Start()
    {
    }

    public Door SetMirrorDoor(bool mirrorDoor)
    {
        // The x scale is negated on every call with true, so two such calls cancel each other out.
        // The value is returned for chaining and stored for GetJson.
        this.mirrorDoor = mirrorDoor;
        if (mirrorDoor)
        {
            gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x,
                gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        }
        return this;
    }

    public void SetUpDoor(Tile t, DoorType doorType, DoorState currentDoorState, Vector3 renderPosition,
        Key.KeyType keyType)
    {
        this.doorType = doorType;
        this.keyType = keyType;

        doorState = currentDoorState;
        animator.SetBool("isVerticalDoor", this.doorType == DoorType.DoorIsVertical);
        tile = t;

        // Registration comes before the obstruction updates below, which rely on the tile knowing
        // about its door.
        tile.AddDoor(this);

        //Only open doors should ignore los (not broken ones, those are made of wood)
        if (currentDoorState == DoorState.DoorOpen || currentDoorState == DoorState.Broken)
        {
            // An open or broken door starts out passable, so its neighbours are refreshed at once;
            // closed and locked doors keep the collider as the prefab has it.
            collider2D.enabled = false;
            tile.UpdateNeighboursObstructionMask();
            tile.RenderWallAndNeighboursProperly();
        }

        // Both the animated sprite and the idle sprite use the same offset that Create picks for
        // the orientation.
        animatorTransform.localPosition = renderPosition;
        idleRenderer.transform.localPosition = renderPosition;

        if (currentDoorState != DoorState.Broken)
        {
            SortingLayersHelper.UpdateSortingLayersInChieldren(gameObject, tile.transform.position);
        }

    }

    // Update is called once per frame
    private void Update()
    {
        //If we damaged the door some way 
        if (doorState != DoorState.Broken && !isIndestructible)
        {
            // A horizontal door is placed between walls on its left and right, and a vertical one
            // between walls above and below. If either flanking neighbour exists but is no longer
            // obstructed, the door breaks. A missing neighbour at the map edge never triggers
            // this. Once broken, the state check stops the test from running again.
            if (doorType == DoorType.DoorIsHorizontal)
            {
                if ((tile.leftNeighbour != null && !tile.leftNeighbour.HasObstruction()) ||
                    (tile.rightNeighbour != null && !tile.rightNeighbour.HasObstruction()))
                {
                    ForceDoorToBreak();
                }
            }
            else
            {
                if ((tile.topNeighbour != null && !tile.topNeighbour.HasObstruction()) ||
                    (tile.bottomNeighbour != null && !tile.bottomNeighbour.HasObstruction()))
                {
                    ForceDoorToBreak();
                }
            }
        }
        //"Explores" all around the door if it's shadow gates and is not visible
        if (doorGraphics == DoorGraphics.ShadowGate)
        {
            // Runs every frame while the gate's tile is visible and reveals each adjacent tile
            // that is still unexplored.
            if (tile.visibleState == TileVisibilityState.VISIBLE)
            {
                foreach (var t in (Tile.GetAround(tile)))
                {
                    if (t.visibleState == TileVisibilityState.UNEXPLORED)
                    {
                        t.SetExplored();
                    }
                }
            }
        }   
    }

    /// <summary>
    /// Returns the door for chaining after a Create call, which always resets this flag to false.
    /// </summary>
    public Door SetCanNotBeUnlocked(bool canNotBeUnlocked)
    {
        this.canNotBeUnlocked = canNotBeUnlocked;
        return this;
    }

    public void ForceOpenDoor()
    {
        // This path skips the lock, so levers and scripted calls can open a locked door. Open and
        // broken doors are left unchanged.
        if (doorState == DoorState.DoorClosed || doorState == DoorState.Locked)
        {
            animator.SetTrigger("opens");
            collider2D.enabled = false;
            doorState = DoorState.DoorOpen;

            tile.UpdateNeighboursObstructionMask();
            tile.RenderWallAndNeighboursProperly();
            audioSource.clip = openDoorAudio;
            audioSource.Play();
            StartCoroutine(UpdatePlayerLoSAfter(0.2f));
        }
    }

    public void LeverWasActivated(Tile leverLocation, bool levelStateIsActive)
    {
        // An active lever opens a closed or locked door, and an inactive one closes only an open
        // door. Broken doors ignore levers in both cases.
        if (levelStateIsActive && IsClosedOrLocked()) ForceOpenDoor();
        else if (!levelStateIsActive && doorState == DoorState.DoorOpen) ForceCloseDoor();
    }


    public void OpenDoor(Entity entity)
    {
        // A closed door opens only when it is unlockable. A door that cannot be unlocked shows a
        // message instead. An open or broken door that can be unlocked falls through both checks
        // and nothing happens.
        if (doorState == DoorState.DoorClosed && !canNotBeUnlocked)
        {
            ForceOpenDoor();
        }
        else
        {
            if (canNotBeUnlocked)
            {
                entity.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_NOT_UNLOCKABLE);
            }
            else if (doorState == DoorState.Locked)
            {
                var keyTemplateForTheDoor = Key.GetTemplateFor(keyType);
                // With auto-unlock enabled and a matching key in the inventory, the key is given
                // the tile to act on, and the actor is told which key was used.
                if (Key.IsAutoUnlockUnlockablesEnabled() && entity.HasItemWithTemplate(keyTemplateForTheDoor))
                {
                    var autoKey = entity.GetAnyItemOfThisTemplate(keyTemplateForTheDoor) as Key;
                    autoKey.TryToOpenAndUpdate(entity, tile);
                    entity.uiDynamicWorldTextGroup.GenericInformValue(
                        SmartLocalization.LanguageManager.Instance.GetTextValue(
                            Key.I18N_USED_AUTO_UNLOCK_PREFIX) + Key.GetTranslationFor(keyType));
                }
                else
                {
                    audioSource.clip = lockedDoorAudio;
                    audioSource.Play();
                    if (entity is Player)
                    {
                        
                        GameManager.instance.tutorialManager.PlayTutorialIfNeeded(entity as Player, TutorialManager.StepId.DOOR_LOCKED,this);
                        
                        // Builds the message from the prefix text, then the key name, then the
                        // suffix text.
                        string info = SmartLocalization.LanguageManager.Instance.GetTextValue(DOOR_LOCKED_INFO_PREFIX);
                        info += Key.GetTranslationFor(keyType) +
                                SmartLocalization.LanguageManager.Instance.GetTextValue(DOOR_LOCKED_INFO_SUFIX);
                        entity.uiDynamicWorldTextGroup.GenericInformValue(info);
                    }
                        
                }
            }
        }
    }

    public void DamageWithSpellDoor(Entity actor, float spellLevelInfluence)
    {
        if (!isIndestructible)
        {
            if (IsOpenOrBroken() == false)
            {
                // Random.value lies between 0 and 1, so a chance of 0.25 breaks the door about one
                // time in four, and a chance of 0 never breaks it. Open or broken doors are not
                // rolled.
                var chanceToBreakDoor = Formulas.GetChanceToBreakDoorWithSpell(actor, this, spellLevelInfluence);
                var breaksDoor = Random.value < chanceToBreakDoor;
                if (breaksDoor)
                {
                    ForceDoorToBreak();
                }
            }
        }
        else if (IsOpenOrBroken() == false)
        {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_INDESTRUCTIBLE);
        }
    }

    /// <summary>
    /// No state is checked, so callers decide when a break is valid. The collider goes off and the
    /// tile refreshes its neighbours exactly as when the door opens.
    /// </summary>
    public void ForceDoorToBreak()
    {
        animator.SetTrigger("breakDoor");
        collider2D.enabled = false;
        doorState = DoorState.Broken;
        // Resets the idle sprite's sorting order to 0 when the door breaks.
        idleRenderer.sortingOrder = 0;

        tile.UpdateNeighboursObstructionMask();
        tile.RenderWallAndNeighboursProperly();
        audioSource.clip = breaksDoorAudio;
        audioSource.Play();
        StartCoroutine(UpdatePlayerLoSAfter(0.2f));
    }

    /// <summary>
    /// Returns true when the kick ended with a broken door or hit an indestructible one, and false
    /// only when a breakable door survived the roll.
    /// </summary>
    public bool KickDoor(Entity kicker)
    {
        if (!isIndestructible)
        {
            bool breaksDoor = Formulas.BreakDoorWithKick(kicker, this);
            if (breaksDoor)
            {
                ForceDoorToBreak();
                if (kicker is Player)
                {
                    AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.JUST_KICK_IT);
                    StopFlashing();
                }
                    
                return true;
            }
            return false;
        }
        // The kicker is told the door cannot break and still goes through KicksObstruction, so the
        // kick has an effect.
        kicker.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_INDESTRUCTIBLE);
        kicker.KicksObstruction();
        return true;
    }

    public void ForceCloseDoor()
    {
        if (DoorState.DoorOpen.Equals(doorState))
        {
            doorState = DoorState.DoorClosed;
            animator.SetTrigger("closes");
            collider2D.enabled = true;
            // Closing uses LetNeighbourWallsKnowTileClosed where opening and breaking use
            // UpdateNeighboursObstructionMask.
            tile.LetNeighbourWallsKnowTileClosed();
            audioSource.clip = closeDoorAudio;
            audioSource.Play();
            StartCoroutine(UpdatePlayerLoSAfter(0.2f));
        }
    }

    /// <summary>
    /// Waits the given time, then recomputes the player's line of sight. In editor mode nothing
    /// happens. As a coroutine on this component, it stops if the door's object is disabled or
    /// destroyed.
    /// </summary>
    private IEnumerator UpdatePlayerLoSAfter(float time)
    {
        if (!GameManager.instance.inEditorMode)
        {
            yield return new WaitForSeconds(time);
            GameManager.instance.player.UpdateLoS();
        }
    }

    public void CloseDoor(Entity entity)
    {
        if (DoorState.DoorOpen.Equals(doorState))
        {
            // An entity standing in the doorway keeps the door open; only players are told why.
            if (tile.HasEntity())
            {
                if (entity is Player)
                {
                    entity.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_HAS_ENTITY);
                }
            }
            else
            {
                if (canNotBeUnlocked)
                {
                    if (entity is Player)
                    {
                        entity.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_NOT_UNLOCKABLE);
                    }
                }
                else
                {
                    ForceCloseDoor();
                }
            }
        }
    }

    /// <summary>
    /// Create a completely random door
    /// </summary>
    public static Door Create(DoorGraphics doorGraphics, Tile tile, bool isLocked)
    {
        // Picks a key type uniformly from the list, which must not be empty, or the indexing
        // throws.
        List<Key.KeyType> doorKeyTypes = Key.GetRandomDoorKeyTypes();
        var keyType = doorKeyTypes[Random.Range(0, doorKeyTypes.Count)];
        return Create(doorGraphics, tile, isLocked, keyType);
    }

    /// <summary>
    /// Create a door of the passed type
    /// </summary>
    public static Door Create(DoorGraphics doorGraphics, Tile tile, bool isLocked, Key.KeyType keyType)
    {
        return Create(doorGraphics, tile, isLocked, keyType, false);
    }

    /// <summary>
    /// A door is relevant if it leads towards somewhere to explore
    /// </summary>
    public static bool IsDoorRelevantForAutoexplore(Tile t)
    {
        // All four neighbours are dereferenced without a null check, so each must exist. The tile
        // counts when Tile.IsPathBlockingIfBlocked holds for it and no neighbour holds a locked
        // door.
        return Tile.IsPathBlockingIfBlocked(t) && (t.bottomNeighbour.HasDoor() == false || !t.bottomNeighbour.door.IsLocked()) &&
                                       (t.topNeighbour.HasDoor() == false || !t.topNeighbour.door.IsLocked()) &&
                                       (t.leftNeighbour.HasDoor() == false || !t.leftNeighbour.door.IsLocked()) &&
                                       (t.rightNeighbour.HasDoor() == false || !t.rightNeighbour.door.IsLocked());
    }
    
    public static Door Create(DoorGraphics doorGraphics,Tile tile, bool isLocked, Key.KeyType keyType,bool indestructible)
    {
        // Orientation is chosen in this order: walls both above and below, then both left and
        // right, then either above or below, and horizontal otherwise. A tile with a wall only
        // above gets a vertical door, and one walled on all four sides also gets a vertical door.
        if (tile.bottomNeighbour != null && tile.bottomNeighbour.HasObstruction() &&
            tile.topNeighbour != null && tile.topNeighbour.HasObstruction())
        {
            return Create(doorGraphics, tile,
                DoorType.DoorIsVertical,
                (isLocked ? DoorState.Locked : DoorState.DoorClosed), keyType, indestructible);
        }
        if (tile.rightNeighbour != null && tile.rightNeighbour.HasObstruction() && //Right and Left are not free
            tile.leftNeighbour != null && tile.leftNeighbour.HasObstruction())
        {
            //Create door --
            return Create(doorGraphics, tile,
                DoorType.DoorIsHorizontal,
                (isLocked ? DoorState.Locked : DoorState.DoorClosed), keyType, indestructible);
        }
        if (tile.bottomNeighbour != null && tile.bottomNeighbour.HasObstruction() ||
            tile.topNeighbour != null && tile.topNeighbour.HasObstruction())
        {
            return Create(doorGraphics, tile,
                DoorType.DoorIsVertical,
                (isLocked ? DoorState.Locked : DoorState.DoorClosed), keyType, indestructible);
        }

        return Create(doorGraphics, tile,
            DoorType.DoorIsHorizontal,
            (isLocked ? DoorState.Locked : DoorState.DoorClosed), keyType, indestructible);
    }


    public static Door Create(DoorGraphics doorGraphics, Tile tile, DoorType doorType, DoorState doorState,
        Key.KeyType keyType, bool indestructible)
    {
        // The prefab is chosen from the level generator by graphics style.
        var doorGo = GameManager.instance.levelManager.levelGenerator.GetlevelChangePrefab(doorGraphics);

        // A tile that already has a door returns null and instantiates nothing.
        if (!tile.HasDoor())
        {
            var newDoor =
                Instantiate(doorGo, new Vector3(0, 0, 0),
                    Quaternion.identity);
            var newDoorLogic = newDoor.GetComponent<Door>();
            newDoorLogic.doorGraphics = doorGraphics;
            newDoorLogic.isIndestructible = indestructible;
            // Every new door starts out unlockable; SetCanNotBeUnlocked can change this
            // afterwards.
            newDoorLogic.canNotBeUnlocked = false;
            // Horizontal doors are offset by (0, .36, 0) and vertical ones by (.5, .36, 0).
            newDoorLogic.SetUpDoor(tile, doorType, doorState,
                doorType == DoorType.DoorIsHorizontal ? new Vector3(0, .36f, 0) : new Vector3(.5f, .36f, 0),
                keyType);
            return newDoorLogic;
        }

        return null;
    }

    public bool IsClosedOrLocked()
    {
        return doorState == DoorState.DoorClosed || doorState == DoorState.Locked;
    }

    public bool IsOpenOrBroken()
    {
        return IsOpen() || doorState == DoorState.Broken;
    }

    public bool IsOpen()
    {
        return doorState == DoorState.DoorOpen;
    }

    public int GetDificultyLevel()
    {
        // The door's own base plus the current level's danger, so a base of 2 on a level with
        // danger 3 gives 5.
        return baseLevel + GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel;
    }

    public Key.KeyType GetKeyType()
    {
        return keyType;
    }

    public bool CanBeUnlocked()
    {
        return !canNotBeUnlocked;
    }


    /// <summary>
    /// Called only from a Key
    /// </summary>
    public void UnLock(Entity actor)
    {
        // Sets Closed whatever the previous state was and leaves the collider unchanged; the door
        // still has to be opened separately.
        doorState = DoorState.DoorClosed;
        if (actor is Player)
        {
            
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_UNLOCKED);
            (actor as Player).CheckLocationSafety();
        }

        audioSource.clip = lockUnlockDoorAudio; 
        audioSource.Play();

        StopFlashing();
    }

    public void Lock(Entity actor)
    {
        // A door that cannot close (an entity on the tile, or canNotBeUnlocked) stays open and
        // unlocked; CloseDoor has told the player why.
        if (doorState == DoorState.DoorOpen)
        {
            CloseDoor(actor);
            if (doorState == DoorState.DoorOpen) return;
        }
        // Reached from Closed, from Broken, or from Open after a successful close; a door already
        // Locked is set to Locked again.
        doorState = DoorState.Locked;
        if (actor is Player)
        {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_DOOR_LOCKED);
            (actor as Player).CheckLocationSafety();
        }
        
        audioSource.clip = lockUnlockDoorAudio;
        audioSource.Play();
    }

    public bool IsLocked()
    {
        return doorState == DoorState.Locked;
    }

    /// <summary>
    /// A locked door with a key reads as the closed text, the first locked text, the key's name and
    /// the second locked text. A keyless door, or one that can never be unlocked, gets the
    /// unconventional-lock text instead.
    /// </summary>
    public string Describe(Entity actor)
    {
        string info = string.Empty;
        if (doorState == DoorState.Broken)
        {
            info += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BROKEN_DOOR);
        }
        else if (doorState == DoorState.DoorOpen)
        {
            info += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_OPEN_DOOR);
        }
        else
        {
            info += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_CLOSED_DOOR);
            if (doorState == DoorState.Locked)
            {
                if (keyType == Key.KeyType.HasNoKey || canNotBeUnlocked)
                {
                    info += SmartLocalization.LanguageManager.Instance.GetTextValue(
                        I18N_DOOR_UNCONVENTIONAL_LOOKED_DOOR);
                }
                else
                {
                    info += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DOOR_SEEMS_LOOKED_0);
                    info += Key.GetTranslationFor(keyType);
                    info += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DOOR_SEEMS_LOOKED_1);
                }
            }
        }
        return info;
    }

    public string GetTranslatedName()
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DOOR);
    }

    public JsonDoor GetJson()
    {
        // Copies the door's settings and state into a JsonDoor. The tile and the flashing state
        // are not part of it.
        var door = new JsonDoor();
        door.doorState = doorState;
        door.doorType = doorType;
        door.keyType = keyType;
        door.isSpecial = isSpecial;
        door.doorGraphics = doorGraphics;
        door.canNotBeUnlocked = canNotBeUnlocked;
        door.baseLevel = baseLevel;
        door.isIndestructible = isIndestructible;
        door.mirror = mirrorDoor;
        return door;
    }

    public void OnMouseEnter()
    {
        outline.EnableOutline();
    }

    public void OnMouseExit()
    {
        outline.DisableOutline();
    }

    public void StopFlashing()
    {

        doFlashing = false;
    }

    public void Flash()
    {
        // Each call starts a new toggling coroutine, and StopFlashing ends them all at their next
        // wake-up.
        doFlashing = true;
        StartCoroutine(OutlineDoorCoroutine());
    }

    private IEnumerator OutlineDoorCoroutine()
    {
        // Switches the outline on or off every 0.3 seconds, and after the loop ends it leaves the
        // outline off.
        while (doFlashing)
        {
            if (outline.IsEnabled())
                outline.DisableOutline();
            else
                outline.EnableOutline();
            yield return new WaitForSeconds(0.3f);
        }
        outline.DisableOutline();
    }
}

/*
 * Builds a radial menu of actions for one tile, picking each option from the player's distance to
 * the tile and what the tile holds. SetUp stores the tile, switches input to the
 * InContextualTileMenu state, creates the options, spaces them evenly, shows the menu and marks it
 * open after a short delay. Each option's prefab instance is parented to this object and added to
 * the base class's Options list, which also drives the mouse-over test. Closing goes through Close
 * or CloseIfNotOveroption; both hide the menu, set a game state when the menu is open, destroy
 * this object and clear the player's in-menu flag. The Trade and Interact delegates share
 * changesToNewStateState with Close, so Close skips its own state change once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ContextualTileMenu : CircularRadialButton
{
    /// <summary>
    /// Localization key for the text appended to the ranged option's tooltip when the shot suffers
    /// a damage penalty.
    /// </summary>
    private static readonly string I18N_RANGE_BLOCKING_PENALTY = "contextual.menu.ranged.blocking.penalty";

    private Tile tile;

    /// <summary>
    /// Set only by SetOpen after its delay, so close input arriving in the first 0.3 seconds does
    /// nothing except clear the player's in-menu flag.
    /// </summary>
    private bool isOpen;

    /// <summary>
    /// Counts options made by CreateOption; SetUp divides 360 degrees by it.
    /// </summary>
    private int numOptions;

    /// <summary>
    /// Raised by delegates that set the game state themselves; Close then leaves the state alone
    /// and lowers the flag again.
    /// </summary>
    private bool changesToNewStateState;

    public GameObject contextualTileMenuOptionPrefab;

    /// <summary>
    /// Cancel and the four movement keys close the menu through CloseAndAcceptNewState.
    /// </summary>
    private static readonly InputValue[] keysThatCloseMenu = {
        new InputValue(KeyValue.Cancel),
        new InputValue(KeyValue.MoveRight),
        new InputValue(KeyValue.MoveLeft),
        new InputValue(KeyValue.MoveUp),
        new InputValue(KeyValue.MoveDown),
    };

    private void Start()
    {
        GameState.InContextualTileMenu.SetCloseStateAction(CloseAndAcceptNewState, keysThatCloseMenu);
        // Left and right clicks close the menu only when the pointer is not over an option, so
        // clicks on an option reach it instead.
        GameState.InContextualTileMenu.SetCustomStateAction(CloseIfNotOveroption, new InputValue(MouseValue.LeftClick));
        GameState.InContextualTileMenu.SetCustomStateAction(CloseIfNotOveroption, new InputValue(MouseValue.RightClick));
        changesToNewStateState = false;
    }

    public void SetUp(Tile tile)
    {
        this.tile = tile;
        numOptions = 0;
        // The menu state is entered before any option is created.
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InContextualTileMenu);
        CreateOptions(tile);
        // The Close option is always created, so numOptions is at least 1; with 5 options they sit
        // 72 degrees apart.
        MaxAngleDistanceBetweenOptions = 360f / numOptions;
        Toggle();
        // The open flag is raised after a delay rather than at once, which keeps the menu from
        // closing on input that arrives right after it opens.
        StartCoroutine(SetOpen());
    }

    /// <summary>
    /// Passes the static pick-up call as an option's click action.
    /// </summary>
    void PickUpActionWrap()
    {
        WrappedActions.PickItem();
    }

    void PickUpDetailsActionWrap()
    {
        WrappedActions.PickUpDetails();
    }
    /// <summary>
    /// The order of these checks is the order options are added to Options, and Close is always
    /// added last. Options that need the player on or beside the tile are gated on distance 0 or 1.
    /// </summary>
    private void CreateOptions(Tile tile) {        
        Player player = GameManager.instance.player;

        int distance = Tile.EightSideDistance(player.tile, tile);

        // Move is offered for any tile at distance 1 or more that an entity can walk onto.
        if (distance >= 1 && tile.EntityCanWalkTo())
        {
            CreateOption(ContextualTileMenuOption.Id.Move, MoveToLocation, null);
        }

        if (tile.IsVisible())
        {
            CreateOption(ContextualTileMenuOption.Id.Look, Look, KeyValue.Look);
        }

        if (distance == 0)
        {
            CreateOption(ContextualTileMenuOption.Id.StayPut, StayPut, KeyValue.Wait);
        }
        
        if (distance == 1)
        {
            CreateOption(ContextualTileMenuOption.Id.Kick, Kick, KeyValue.Kick);
            // Swapping is offered only with a non-enemy entity on a tile at distance 1.
            if(tile.HasEntity() && !tile.entity.IsEnemy(player)){
                CreateOption(ContextualTileMenuOption.Id.SwapPosition, SwapPosition, KeyValue.SwapPosition);
            }
        }

        if (tile.Equals(player.tile) && tile.HasAnyItem())
        {
            CreateOption(ContextualTileMenuOption.Id.PickUp, PickUpActionWrap, KeyValue.PickItem);
            CreateOption(ContextualTileMenuOption.Id.PickUpDetails, PickUpDetailsActionWrap, KeyValue.PickUpDetails);
        }

        if (tile.HasEntity())
        {
            // With a ranged weapon or staff equipped, melee is never offered, even when the ranged
            // check below fails.
            if (player.currentlyEquiped.HasRangedWeaponsEquiped() || player.currentlyEquiped.HasStaffEquiped())
            {
                float rangeDamageMultiplier;
                // Ammo is not checked here, so the option can appear without ammo; the call also
                // returns the damage multiplier for this shot.
                if (player.RangedAttackPossible(tile, ignoreInvalidMessages:true, takeIntoAccountAmmo:false, out rangeDamageMultiplier))
                {
                    ContextualTileMenuOption option = CreateOption(ContextualTileMenuOption.Id.RangedAttack, AttackRanged, null);
                    // The 0.999 bound absorbs float rounding; a multiplier of 0.75 appends the
                    // penalty text with 1 - 0.75 = 0.25 formatted as a percentage.
                    if (rangeDamageMultiplier <= 0.999f)
                    {
                        Text tooltipText = option.tooltip.tooltipText;
                        tooltipText.text += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RANGE_BLOCKING_PENALTY) + TranslateUtils.FormatAsPercentage(1f - rangeDamageMultiplier);
                    }
                }
            }
            else if (player.MeleeAttackPossible(player.tile, tile, true))
            {
                CreateOption(ContextualTileMenuOption.Id.MeleeAttack, AttackMelee, null);
            }
        }

        if (tile.HasDoor() && distance == 1)
        {
            CreateOption(ContextualTileMenuOption.Id.Open, ChangeDoorState, KeyValue.ChangeDoorState);
        }

        if (tile.Equals(player.tile))
        {
            // Rest appears only on the player's own tile and only when hit points or mana differ
            // from their maximum.
            if (player.hitPoints != player.maxHitPoints || player.GetCurrentMana() != player.GetCurrentMaxMana())
            {
                CreateOption(ContextualTileMenuOption.Id.Rest, Rest, KeyValue.Rest);
            }
        }


        if (tile.Equals(player.tile) && tile.HasLevelChange())
        {
            CreateOption(ContextualTileMenuOption.Id.Enter, player.TryToChangeLevel, KeyValue.ChangeLevel);
        }

        // Merchants get Trade and other non-enemy NPCs get Speak; both try to move onto the NPC's
        // tile, but Trade first sets InGame and raises the flag so Close keeps its hands off the
        // state.
        if (distance == 1 && tile.HasEntity() && !player.IsEnemy(tile.entity) && (tile.entity is NPC) && (tile.entity as NPC).IsMerchant())
        {
            CreateOption(ContextualTileMenuOption.Id.Trade, delegate {
                changesToNewStateState = true;
                GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
                player.AttemptMove(tile, ActionType.MoveTo);
            }, null);
        }
        if (distance == 1 && tile.HasEntity() && !player.IsEnemy(tile.entity) && (tile.entity is NPC) && !(tile.entity as NPC).IsMerchant())
        {
            CreateOption(ContextualTileMenuOption.Id.Speak, delegate {
                player.AttemptMove(tile, ActionType.MoveTo);
            }, null);
        }
        // Interaction is offered up to distance 1, only if the interactable accepts the player.
        if (distance <= 1 && tile.HasInteractable() && tile.interactable.CanInteract(player, true))
        {
            CreateOption(ContextualTileMenuOption.Id.Interact, delegate {
                // This state change happens when the option is clicked; the flag keeps Close from
                // overwriting any state the interaction sets.
                changesToNewStateState = true;
                GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
                InteractWithTile();
            }, null);
        }

        Item tool = player.currentlyEquiped.GetEquiped(BodyPart.Tool);
        // The Tool slot may hold an item that is not a Tool, so the type is checked before CanUse.
        if (tool != null && tool is Tool && (tool as Tool).CanUse(player, player.tile, tile))
        {
            CreateOption(ContextualTileMenuOption.Id.UseTool, UseTool, KeyValue.UseTool);
        }

        if (tile.Equals(player.tile))
        {
            CreateOption(ContextualTileMenuOption.Id.SwapWeaponSet, player.SwapWeaponSet, KeyValue.SwapWeapon);
        }
        // Always present, which keeps numOptions above zero.
        CreateOption(ContextualTileMenuOption.Id.Close, CloseAndIgnoreNewState, null);
    }

    private void UseTool()
    {
        Player player = GameManager.instance.player;
        player.UseToolAction(player.currentlyEquiped.GetEquiped(BodyPart.Tool) as Tool, this.tile);
    }

    private void MoveToLocation()
    {
        Player player = GameManager.instance.player;
        player.ProcessContextualLeftClickOn(this.tile);
    }

    private void Rest()
    {
        Player player = GameManager.instance.player;
        // The coroutine runs on the player because Click destroys this menu object right after the
        // action, and coroutines on a destroyed object stop.
        player.StartCoroutine(RestDelay(player));
    }

    private IEnumerator RestDelay(Player p)
    {
        yield return new WaitForSeconds(0.2f);

        p.Rest();
    }

    private void InteractWithTile()
    {
        Player player = GameManager.instance.player;
        this.tile.interactable.Interact(player);
    }

    private void InteractFriendlyWithNPC()
    {
        Player player = GameManager.instance.player;
        player.InteractFriendlyWithNPC(this.tile.entity as NPC);
    }

    private void ChangeDoorState()
    {
        Player player = GameManager.instance.player;
        player.ChangeDoorState(this.tile);
    }

    private void Look()
    {
        Player player = GameManager.instance.player;
        player.LookAtTile(this.tile);
    }

    private void Kick()
    {
        Player player = GameManager.instance.player;
        player.DoKick(this.tile);
    }

    private void StayPut()
    {
        Player player = GameManager.instance.player;
        player.WaitAction();
    }

    private void SwapPosition(){
        Player player = GameManager.instance.player;
        player.targetedTile = this.tile;
        player.SwapPosition();
    }

    private void AttackMelee()
    {
        Player player = GameManager.instance.player;
        // Equipment is checked again at click time; if a ranged weapon is now equipped nothing
        // happens.
        if (!player.currentlyEquiped.HasRangedWeaponsEquiped())
        {
            player.MeleeAttack(this.tile.entity, 1.0f, true);
        }
    }

    private void AttackRanged()
    {
        Player player = GameManager.instance.player;
        // A ranged weapon takes precedence over a staff; with neither equipped the click does
        // nothing.
        if (player.currentlyEquiped.HasRangedWeaponsEquiped())
        {
            player.RangeAttack(this.tile, 1.0f);
        }
        else if (player.currentlyEquiped.HasStaffEquiped())
        {
            player.StaffAttack(this.tile, 1.0f, false);
        }
    }

    /// <summary>
    /// A null hotKey means the tooltip title gets no key text. The option is returned so callers
    /// can edit its tooltip, as the ranged option does.
    /// </summary>
    public ContextualTileMenuOption CreateOption(ContextualTileMenuOption.Id id, Action onClickAction, KeyValue hotKey)
    {
        GameObject option = GameObject.Instantiate(contextualTileMenuOptionPrefab);
        option.transform.SetParent(this.gameObject.transform);
        ContextualTileMenuOption contextualTileMenuOption = option.GetComponent<ContextualTileMenuOption>();
        contextualTileMenuOption.SetUp(id, onClickAction, this, hotKey);
        this.numOptions++;

        Options.Add(option.transform as RectTransform);

        return contextualTileMenuOption;
    }

    IEnumerator SetOpen()
    {
        yield return new WaitForSeconds(.3f);
        this.isOpen = true;
        GameManager.instance.player.SetIfInContextualMenu(true);
    }

    public void CloseAndAcceptNewState()
    {
        Close(false);
    }

    public void CloseAndIgnoreNewState()
    {
        Close(true);
    }

    /// <summary>
    /// When open, hides the menu, sets InGame unless an option already changed the state (then only
    /// resets the flag), and destroys this object. The player's in-menu flag is cleared even when
    /// the menu was not open.
    /// </summary>
    public void Close(bool ignoreNewState)
    {
        if (this.isOpen)
        {
            this.isOpen = false;
            Toggle();   
            if (!changesToNewStateState)
            {
                if (ignoreNewState)
                {
                    GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
                }
                else
                {
                    GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
                }
            }
            else
            {
                changesToNewStateState = false;
            }

            GameObject.Destroy(this.gameObject);
        }
        GameManager.instance.player.SetIfInContextualMenu(false);
    }

    /// <summary>
    /// Unlike Close, this always sets InGame and ignores changesToNewStateState.
    /// </summary>
    public void CloseIfNotOveroption()
    {
        if (this.isOpen && !HasAnOptionWithMouseOver())
        {
            this.isOpen = false;
            Toggle();
            GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
            GameObject.Destroy(this.gameObject);
        }
        GameManager.instance.player.SetIfInContextualMenu(false);
    }

    private void OnDestroy()
    {
        // Clears the player's flag on every way this object can be destroyed.
        GameManager.instance.player.SetIfInContextualMenu(false);
    }

    private bool HasAnOptionWithMouseOver()
    {
        // Find returns null when no option reports the pointer over it, including when Options is
        // empty.
        return Options.Find(transform => transform.gameObject.GetComponent<ContextualTileMenuOption>().HasMouseOver()) != null;
    }
}

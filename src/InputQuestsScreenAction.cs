/*
 * Holds the key bindings that are active while the quests screen is open, and resolves a
 * pressed-key set to one of them. Constructing each static action registers it in this class's own
 * table by InputValue and widens the set of keys the screen listens to. TranslateInputValue
 * narrows the incoming keys to that set, looks them up, and falls back to InputAction.NotFound.
 * Because each screen class keeps separate tables, the same key can mean different things per
 * screen: here ToggleMap opens the map, while the quests key closes this screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class InputQuestsScreenAction : InputAction
{
    /// <summary>
    /// This screen's InputValue-to-action table. It is filled by the constructor that takes an
    /// InputValue.
    /// </summary>
    private static Dictionary<InputValue, InputAction> byInput;
    /// <summary>
    /// Every key used by some quests binding. This set decides which pressed keys survive trimming.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;
    private static InputAction igAction;

    //CONSTRUCTORS OVERLOAD ---------------------
    private InputQuestsScreenAction(string id, Action actionExecuter, GameState gameState)
        : base(id, gameState)
    {
        // Created on the first constructed action, since the fields have no initializer of their
        // own.
        if (byInput == null)
        {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        // Fixed to the quests screen; the gameState argument is handed to the base constructor
        // instead.
        this.fromGameState = GameState.Quests;
        this.ActionExecuter = actionExecuter;
    }
    private InputQuestsScreenAction(string id, InputValue inputValue, Action actionExecuter, GameState gameState)
        : this(id, actionExecuter, gameState)
    {
        this.inputValue = inputValue;
        // Throws on an InputValue equal to one already registered, so duplicate bindings on this
        // screen would fail type initialization.
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);//union
    }

    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // Trims the caller's set in place. Example: TabWindow plus a key no quests action uses is
        // looked up as TabWindow alone and yields NextScreen.
        inputValue.keysPressed.IntersectWith(usedKeyValues); //intersect
        igAction = null;
        // On a miss TryGetValue leaves igAction null, which is turned into NotFound below.
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null) { return igAction; }
        return InputAction.NotFound;
    }

    /// <summary>
    /// Empty. The registrations happen in the static field initializers, which run before byInput
    /// is first read.
    /// </summary>
    public static void Init() { }

    /// <summary>
    /// Pressing the quests key again closes the screen, sharing the handler with Cancel.
    /// </summary>
    public static readonly InputQuestsScreenAction CloseAlt
    = new InputQuestsScreenAction("ViewQuestInfo",
        new InputValue(KeyValue.ViewQuestsInfo),
        WrappedActions.CloseInfoScreens,
        GameState.InGame
        );

    public static readonly InputQuestsScreenAction Close
    = new InputQuestsScreenAction("Close/Cancel",
        new InputValue(KeyValue.Cancel),
        WrappedActions.CloseInfoScreens,
        GameState.InGame
        );


    public static readonly InputQuestsScreenAction ViewInventory
    = new InputQuestsScreenAction("ViewInventory",
        new InputValue(KeyValue.ViewInventory),
        WrappedActions.ViewInventory,
        GameState.Inventory
                );

    public static readonly InputQuestsScreenAction ViewTalentInfo
    = new InputQuestsScreenAction("ViewTalentInfo",
        new InputValue(KeyValue.ViewTalentInfo),
        WrappedActions.ViewTalentInfo,
        GameState.Talents);

    public static readonly InputQuestsScreenAction ViewCharacterInfo
    = new InputQuestsScreenAction("ViewCharacterInfo",
        new InputValue(KeyValue.ViewCharacterInfo),
        WrappedActions.ViewCharacterInfo,
        GameState.Character
                );

    /// <summary>
    /// Whether the spells screen opens is decided by FilterIfStateTransitions. If spells are
    /// unusable, it returns the current state.
    /// </summary>
    public static readonly InputQuestsScreenAction ViewSpellsInfo
    = (new InputQuestsScreenAction("ViewSpellsInfo",
        new InputValue(KeyValue.ViewSpellsInfo),
        WrappedActions.ViewSpellsInfo,
        GameState.Spells
                ).SetConditionalGameStateCheck(InputSpellsScreenAction.FilterIfStateTransitions)

        ) as InputQuestsScreenAction;

    public static readonly InputQuestsScreenAction ViewMapInfo
= new InputQuestsScreenAction("ViewMapInfo",
    new InputValue(KeyValue.ToggleMap),
    WrappedActions.ViewMapInfo,
    GameState.ViewingMap
            );
    /// <summary>
    /// Tab opens the map, the same handler and state as ViewMapInfo.
    /// </summary>
    public static readonly InputQuestsScreenAction NextScreen
  = new InputQuestsScreenAction("NextScreen",
      new InputValue(KeyValue.TabWindow),
      WrappedActions.ViewMapInfo,
      GameState.ViewingMap);

    //quests interactions
    public static readonly InputQuestsScreenAction UIMoveDown
        = new InputQuestsScreenAction("UIMoveDown",
            new InputValue(KeyValue.MoveDownAlt),
            WrappedActions.UIMoveDown,
            GameState.Quests);
    /// <summary>
    /// Alt direction keys move the selection while keeping the quests screen as the target.
    /// </summary>
    public static readonly InputQuestsScreenAction UIMoveUp
        = new InputQuestsScreenAction("UIMoveUp",
            new InputValue(KeyValue.MoveUpAlt),
            WrappedActions.UIMoveUp,
            GameState.Quests);
    public static readonly InputQuestsScreenAction UIMoveRight
        = new InputQuestsScreenAction("UIMoveRight",
            new InputValue(KeyValue.MoveRightAlt),
            WrappedActions.UIMoveRight,
            GameState.Quests);
    public static readonly InputQuestsScreenAction UIMoveLeft
        = new InputQuestsScreenAction("UIMoveLeft",
            new InputValue(KeyValue.MoveLeftAlt),
            WrappedActions.UIMoveLeft,
            GameState.Quests);

    /// <summary>
    /// Confirms the keyboard-selected entry and is flagged through SetAsNotUserAsignable.
    /// </summary>
    public static readonly InputQuestsScreenAction ExecuteKeyBoardSelected
  = (new InputQuestsScreenAction("ExecuteKeyBoardSelected",
      new InputValue(KeyValue.InfoSheetReturn),
      WrappedActions.ExecuteKeyBoardSelected,
      GameState.Quests
              ).SetAsNotUserAsignable()) as InputQuestsScreenAction;

}

/*
 * Holds the key bindings that are active while the map screen is shown, and turns a pressed-key
 * set into one of them. Each static readonly field builds an action. Its constructor registers
 * that action in a per-class table keyed by its InputValue and adds its keys to the set of keys
 * this screen reacts to. TranslateInputValue first trims the incoming keys to that set, then looks
 * the result up in the table, returning InputAction.NotFound on a miss. Reading the table inside
 * TranslateInputValue runs the type's static initializers first, so every field below is
 * registered before the first lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class InputMapScreenAction : InputAction
{
    /// <summary>
    /// Lookup table from InputValue to this screen's action. It is created by the first constructor
    /// call and filled only by the constructor that takes an InputValue.
    /// </summary>
    private static Dictionary<InputValue, InputAction> byInput;
    /// <summary>
    /// Union of every key that any registered map action uses. TranslateInputValue strips all other
    /// keys before the lookup.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;
    /// <summary>
    /// Static slot for the most recent lookup result, shared by every call.
    /// </summary>
    private static InputAction igAction;

    //CONSTRUCTORS OVERLOAD ---------------------
    private InputMapScreenAction(string id, Action actionExecuter, GameState gameState)
        : base(id, gameState)
    {
        // The tables have no field initializer, so they are created here on the first
        // construction. This keeps them ready however the static action fields are ordered during
        // initialization.
        if (byInput == null)
        {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        // Every action of this class belongs to the map screen whatever the gameState argument is;
        // that argument only reaches the base constructor.
        this.fromGameState = GameState.ViewingMap;
        this.ActionExecuter = actionExecuter;
    }
    private InputMapScreenAction(string id, InputValue inputValue, Action actionExecuter, GameState gameState)
        : this(id, actionExecuter, gameState)
    {
        this.inputValue = inputValue;
        // Add throws if an equal InputValue is already registered, which would abort the type's
        // static initialization. Bindings within this screen must therefore be distinct.
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);//union
    }

    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // Trims the caller's set in place to keys some map action uses, so holding an unrelated
        // key still matches. Example: Cancel plus a key no action here uses becomes just Cancel
        // and resolves to Close.
        inputValue.keysPressed.IntersectWith(usedKeyValues); //intersect
        igAction = null;
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null) { return igAction; }
        return InputAction.NotFound;
    }

    /// <summary>
    /// Empty. The bindings come from the static field initializers below.
    /// </summary>
    public static void Init() { }

    /// <summary>
    /// On the map screen the ToggleMap key closes it, using the same handler as Cancel.
    /// </summary>
    public static readonly InputMapScreenAction CloseQuestsScreen
    = new InputMapScreenAction("CloseMapScreen",
        new InputValue(KeyValue.ToggleMap),
        WrappedActions.CloseInfoScreens,
        GameState.InGame
        );

    public static readonly InputMapScreenAction Close
    = new InputMapScreenAction("Close/Cancel",
        new InputValue(KeyValue.Cancel),
        WrappedActions.CloseInfoScreens,
        GameState.InGame
        );



    public static readonly InputMapScreenAction ViewInventory
    = new InputMapScreenAction("ViewInventory",
        new InputValue(KeyValue.ViewInventory),
        WrappedActions.ViewInventory,
        GameState.Inventory
                );

    public static readonly InputMapScreenAction ViewTalentInfo
    = new InputMapScreenAction("ViewTalentInfo",
        new InputValue(KeyValue.ViewTalentInfo),
        WrappedActions.ViewTalentInfo,
        GameState.Talents);

    public static readonly InputMapScreenAction ViewCharacterInfo
    = new InputMapScreenAction("ViewCharacterInfo",
        new InputValue(KeyValue.ViewCharacterInfo),
        WrappedActions.ViewCharacterInfo,
        GameState.Character
                );

    /// <summary>
    /// The target state comes from FilterIfStateTransitions: Spells when the player can use spells,
    /// otherwise the current state.
    /// </summary>
    public static readonly InputMapScreenAction ViewSpellsInfo
    = (new InputMapScreenAction("ViewSpellsInfo",
        new InputValue(KeyValue.ViewSpellsInfo),
        WrappedActions.ViewSpellsInfo,
        GameState.Spells
                ).SetConditionalGameStateCheck(InputSpellsScreenAction.FilterIfStateTransitions)

                ) as InputMapScreenAction;

    public static readonly InputMapScreenAction ViewQuestsInfo
= new InputMapScreenAction("ViewQuestsInfo",
    new InputValue(KeyValue.ViewQuestsInfo),
    WrappedActions.ViewQuestsInfo,
    GameState.Quests
            );

    /// <summary>
    /// Tab moves from the map to the spells screen.
    /// </summary>
    public static readonly InputMapScreenAction ViewSpellsInfoByTab
    = new InputMapScreenAction("NextScreen",
        new InputValue(KeyValue.TabWindow),
        WrappedActions.ViewSpellsInfoByTab,
        GameState.Spells);

    //map interactions
    public static readonly InputMapScreenAction UIMoveDown
        = new InputMapScreenAction("UIMoveDown",
            new InputValue(KeyValue.MoveDownAlt),
            WrappedActions.UIMoveDown,
            GameState.ViewingMap);
    /// <summary>
    /// The Alt direction keys move the selection and keep the map screen as the target state.
    /// </summary>
    public static readonly InputMapScreenAction UIMoveUp
        = new InputMapScreenAction("UIMoveUp",
            new InputValue(KeyValue.MoveUpAlt),
            WrappedActions.UIMoveUp,
            GameState.ViewingMap);
    public static readonly InputMapScreenAction UIMoveRight
        = new InputMapScreenAction("UIMoveRight",
            new InputValue(KeyValue.MoveRightAlt),
            WrappedActions.UIMoveRight,
            GameState.ViewingMap);
    public static readonly InputMapScreenAction UIMoveLeft
        = new InputMapScreenAction("UIMoveLeft",
            new InputValue(KeyValue.MoveLeftAlt),
            WrappedActions.UIMoveLeft,
            GameState.ViewingMap);

    /// <summary>
    /// Confirms the keyboard-selected element and is flagged through SetAsNotUserAsignable.
    /// </summary>
    public static readonly InputMapScreenAction ExecuteKeyBoardSelected
  = (new InputMapScreenAction("ExecuteKeyBoardSelected",
      new InputValue(KeyValue.InfoSheetReturn),
      WrappedActions.ExecuteKeyBoardSelected,
      GameState.ViewingMap
              ).SetAsNotUserAsignable()) as InputMapScreenAction;


}

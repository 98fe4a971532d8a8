/*
 * Binds keys for the spells screen and resolves a pressed-key set to the matching binding. It uses
 * a table that is filled as each action is constructed, plus a set of used keys for trimming
 * input. Besides closing, screen switching and Alt-key movement, it maps action-bar paging and the
 * number and function keys to UISpellsInfo handlers, taking most of their InputValues from
 * UIActionBar. FilterIfStateTransitions is also passed as the state check for the spells key by
 * the map and quests screens. Whether the spells screen can be entered is therefore decided here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class InputSpellsScreenAction : InputAction
{
    /// <summary>
    /// This screen's table from InputValue to action. Each binding registers itself here from the
    /// constructor that takes an InputValue.
    /// </summary>
    private static Dictionary<InputValue, InputAction> byInput;
    /// <summary>
    /// Every key used by any spells binding; keys outside it are removed before lookup.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;

    //CONSTRUCTORS OVERLOAD ---------------------
    private InputSpellsScreenAction(string id, Action actionExecuter, GameState gameState)
        : base(id, gameState)
    {
        // The fields have no initializer, so the first constructed action creates both. That makes
        // registration independent of field ordering.
        if (byInput == null)
        {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        // Every binding here starts from the spells screen; the gameState argument goes only to
        // the base constructor.
        this.fromGameState = GameState.Spells;
        this.ActionExecuter = actionExecuter;
    }
    private InputSpellsScreenAction(string id, InputValue inputValue, Action actionExecuter, GameState gameState)
        : this(id, actionExecuter, gameState)
    {
        this.inputValue = inputValue;
        // Add throws for an InputValue equal to one already present, which would break this type's
        // static initialization. Each binding below must be distinct.
        byInput.Add(inputValue, this);
        // Grows the key set by this binding's keys. After the last field runs, it holds every key
        // the screen reacts to.
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }
    /// <summary>
    /// Returns Spells when the player can use spells; otherwise it returns the handler's current
    /// state, so the transition lands where the game already is. Example: pressing the spells key
    /// on the map with spells unavailable yields ViewingMap. It reads GameManager.instance, so that
    /// instance and its player must exist when this is called.
    /// </summary>
    public static GameState FilterIfStateTransitions()
    {
        if (GameManager.instance.player.CanUseSpells()) { return GameState.Spells; }
        return GameManager.instance.stateInputHandler.GetCurrentGameState();
    }
    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // Trims the caller's set in place. Example: Alpha3 plus a key no spells binding uses is
        // looked up as Alpha3 alone and resolves to Action3.
        inputValue.keysPressed.IntersectWith(usedKeyValues); //intersect
        // The result is kept in a local, so each call's lookup stands on its own.
        InputAction action = null;
        byInput.TryGetValue(inputValue, out action);
        if (action != null) { return action; }
        return InputAction.NotFound;
    }

    /// <summary>
    /// Empty. Reading byInput in TranslateInputValue already runs the static initializers that
    /// register the bindings.
    /// </summary>
    public static void Init() { }

    /// <summary>
    /// The spells key closes this screen, using the same handler as Cancel.
    /// </summary>
    public static readonly InputSpellsScreenAction CloseQuestsScreen
        = new InputSpellsScreenAction("ViewSpellsInfo",
            new InputValue(KeyValue.ViewSpellsInfo),
        WrappedActions.CloseInfoScreens,
        GameState.InGame
        );

    public static readonly InputSpellsScreenAction Close
  = new InputSpellsScreenAction("Close/Cancel",
      new InputValue(KeyValue.Cancel),
      WrappedActions.CloseInfoScreens,
      GameState.InGame
      );

    /// <summary>
    /// Jumps straight to other info screens. Each binding names the target state its handler opens.
    /// </summary>
    public static readonly InputSpellsScreenAction ViewInventory
    = new InputSpellsScreenAction("ViewInventory",
        new InputValue(KeyValue.ViewInventory),
        WrappedActions.ViewInventory,
        GameState.Inventory
                );

    public static readonly InputSpellsScreenAction ViewTalentInfo
    = new InputSpellsScreenAction("ViewTalentInfo",
        new InputValue(KeyValue.ViewTalentInfo),
        WrappedActions.ViewTalentInfo,
        GameState.Talents);

    public static readonly InputSpellsScreenAction ViewQuestsInfo
    = new InputSpellsScreenAction("ViewQuestsInfo",
        new InputValue(KeyValue.ViewQuestsInfo),
        WrappedActions.ViewQuestsInfo,
        GameState.Quests
                );
    public static readonly InputSpellsScreenAction ViewMapInfo
    = new InputSpellsScreenAction("ViewMapInfo",
        new InputValue(KeyValue.ToggleMap),
        WrappedActions.ViewMapInfo,
        GameState.ViewingMap
                );

    public static readonly InputSpellsScreenAction ViewCharacterInfo
    = new InputSpellsScreenAction("ViewCharacterInfo",
        new InputValue(KeyValue.ViewCharacterInfo),
        WrappedActions.ViewCharacterInfo,
        GameState.Character
                );
    /// <summary>
    /// Tab moves on to the character screen, sharing the handler of ViewCharacterInfo.
    /// </summary>
    public static readonly InputSpellsScreenAction NextScreen
    = new InputSpellsScreenAction("NextScreen",
        new InputValue(KeyValue.TabWindow),
        WrappedActions.ViewCharacterInfo,

        GameState.Character);

    //spells interactions
    public static readonly InputSpellsScreenAction UIMoveDown
        = new InputSpellsScreenAction("UIMoveDown",
            new InputValue(KeyValue.MoveDownAlt),
            WrappedActions.UIMoveDown,
            GameState.Spells);
    public static readonly InputSpellsScreenAction UIMoveUp
        = new InputSpellsScreenAction("UIMoveUp",
            new InputValue(KeyValue.MoveUpAlt),
            WrappedActions.UIMoveUp,
            GameState.Spells);
    public static readonly InputSpellsScreenAction UIMoveRight
        = new InputSpellsScreenAction("UIMoveRight",
            new InputValue(KeyValue.MoveRightAlt),
            WrappedActions.UIMoveRight,
            GameState.Spells);
    public static readonly InputSpellsScreenAction UIMoveLeft
        = new InputSpellsScreenAction("UIMoveLeft",
            new InputValue(KeyValue.MoveLeftAlt),
            WrappedActions.UIMoveLeft,
            GameState.Spells);

    /// <summary>
    /// Confirms the keyboard-selected spell entry and is flagged through SetAsNotUserAsignable.
    /// </summary>
    public static readonly InputSpellsScreenAction ExecuteKeyBoardSelected
      = (new InputSpellsScreenAction("ExecuteKeyBoardSelected",
          new InputValue(KeyValue.InfoSheetReturn),
          WrappedActions.ExecuteKeyBoardSelected,
          GameState.Spells
                  ).SetAsNotUserAsignable()) as InputSpellsScreenAction;

    /// <summary>
    /// Paging uses the InputValues that UIActionBar defines, so the bar and this screen react to
    /// the same paging keys.
    /// </summary>
    public static readonly InputSpellsScreenAction PreviusActionBar
     = new InputSpellsScreenAction("PreviousActionBar",
     UIActionBar.PreviousActionBar,
     WrappedActions.PreviousActionBar,
     GameState.Spells
     );

    public static readonly InputSpellsScreenAction NextActionBar
        = new InputSpellsScreenAction("NextActionBar",
        UIActionBar.NextActionBar,
        WrappedActions.NextActionBar,
        GameState.Spells
        );


    /// <summary>
    /// Number-key slots run UISpellsInfo handlers while this screen is open. Each slot is keyed by
    /// the matching UIActionBar value.
    /// </summary>
    public static readonly InputSpellsScreenAction Action1
    = new InputSpellsScreenAction("Action1",
    UIActionBar.Alpha1,
    UISpellsInfo.Action1,
    GameState.Spells
    );
    public static readonly InputSpellsScreenAction Action2
         = new InputSpellsScreenAction("Action2",
            UIActionBar.Alpha2,
            UISpellsInfo.Action2,
            GameState.Spells
            );
    public static readonly InputSpellsScreenAction Action3
  = new InputSpellsScreenAction("Action3",
      new InputValue(KeyValue.Alpha3),
      UISpellsInfo.Action3,
      GameState.Spells
      );
    public static readonly InputSpellsScreenAction Action4
            = new InputSpellsScreenAction("Action4",
               UIActionBar.Alpha4,
               UISpellsInfo.Action4,
               GameState.Spells
               );
    public static readonly InputSpellsScreenAction Action5
= new InputSpellsScreenAction("Action5",
            UIActionBar.Alpha5,
            UISpellsInfo.Action5,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction Action6
= new InputSpellsScreenAction("Action6",
            UIActionBar.Alpha6,
            UISpellsInfo.Action6,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction Action7
= new InputSpellsScreenAction("Action7",
            UIActionBar.Alpha7,
            UISpellsInfo.Action7,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction Action8
= new InputSpellsScreenAction("Action8",
            UIActionBar.Alpha8,
            UISpellsInfo.Action8,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction Action9
= new InputSpellsScreenAction("Action9",
            UIActionBar.Alpha9,
            UISpellsInfo.Action9,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction Action0
= new InputSpellsScreenAction("Action0",
            UIActionBar.Alpha0,
            UISpellsInfo.Action0,
            GameState.Spells);
    /// <summary>
    /// Function-key slots F1 to F10 follow the same pattern and stay on the spells screen.
    /// </summary>
    public static readonly InputSpellsScreenAction ActionF1
= new InputSpellsScreenAction("ActionF1",
    UIActionBar.F1,
    UISpellsInfo.ActionF1,
    GameState.Spells
    );
    public static readonly InputSpellsScreenAction ActionF2
 = new InputSpellsScreenAction("ActionF2",
     UIActionBar.F2,
     UISpellsInfo.ActionF2,
     GameState.Spells
     );
    public static readonly InputSpellsScreenAction ActionF3
  = new InputSpellsScreenAction("ActionF3",
      UIActionBar.F3,
      UISpellsInfo.ActionF3,
      GameState.Spells
      );
    public static readonly InputSpellsScreenAction ActionF4
            = new InputSpellsScreenAction("ActionF4",
               UIActionBar.F4,
               UISpellsInfo.ActionF4,
               GameState.Spells
               );
    public static readonly InputSpellsScreenAction ActionF5
= new InputSpellsScreenAction("ActionF5",
            UIActionBar.F5,
            UISpellsInfo.ActionF5,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction ActionF6
= new InputSpellsScreenAction("ActionF6",
            UIActionBar.F6,
            UISpellsInfo.ActionF6,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction ActionF7
= new InputSpellsScreenAction("ActionF7",
            UIActionBar.F7,
            UISpellsInfo.ActionF7,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction ActionF8
= new InputSpellsScreenAction("ActionF8",
            UIActionBar.F8,
            UISpellsInfo.ActionF8,
            GameState.Spells
    );
    public static readonly InputSpellsScreenAction ActionF9
= new InputSpellsScreenAction("ActionF9",
            UIActionBar.F9,
            UISpellsInfo.ActionF9,
            GameState.Spells
    );
    /// <summary>
    /// The last registered binding. Once it is constructed, usedKeyValues covers every key listed
    /// in this class.
    /// </summary>
    public static readonly InputSpellsScreenAction ActionF10
= new InputSpellsScreenAction("ActionF10",
            UIActionBar.F10,
            UISpellsInfo.ActionF10,
            GameState.Spells
    );


}

/*
 * Routes each frame's input to the translator for the current game state and applies the resulting
 * action. ProcessPlayerInput reads one InputValue and picks the translator for the current state.
 * It then executes the returned action, sets cursor visibility, and moves to the state the action
 * requests unless told to ignore it. SetCurrentGameState also switches which Rewired map
 * categories are enabled, so info-sheet screens and in-game play read different bindings.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class StateInputHandler : MonoBehaviour {
  
    protected GameState currentState;
    /// <summary>
    /// Static and shared by all handlers; Awake adds the four main movement keys, and since it is a
    /// set, repeated Awake calls add no duplicates.
    /// </summary>
    protected static HashSet<KeyValue> simultaneusGameCommandKeyValues = null;

    protected bool needTargetForActionAction;
    /// <summary>
    /// One-shot flag: the next processed frame still executes its action but discards the state
    /// that action requests, then clears the flag.
    /// </summary>
    protected bool ignoreNewStateFromAction;

	// Use this for initialization
	public void Awake()
    {
        if (simultaneusGameCommandKeyValues == null)
        {
            simultaneusGameCommandKeyValues = new HashSet<KeyValue>();
        }

        simultaneusGameCommandKeyValues.Add(KeyValue.MoveUp);
        simultaneusGameCommandKeyValues.Add(KeyValue.MoveDown);
        simultaneusGameCommandKeyValues.Add(KeyValue.MoveLeft);
        simultaneusGameCommandKeyValues.Add(KeyValue.MoveRight);

        currentState = GameState.InGame;
	}

    /// <summary>
    /// Static, so across all handler instances only the first ProcessPlayerInput call in a frame
    /// handles input; later calls in that frame return InputAction.NotFound without executing
    /// anything.
    /// </summary>
    private static int lastUpdateFrame;
    public InputAction ProcessPlayerInput()
    {
        InputAction response = InputAction.NotFound;
        if (lastUpdateFrame != Time.frameCount)
        {
            lastUpdateFrame = Time.frameCount;
            InputValue uiInputValue = InputValue.GetInput();
            // With no input value the response stays NotFound, but it is still executed and the
            // cursor and state steps below still run.
            if (uiInputValue != null)
            {
                if (GameState.InGame.Equals(currentState))
                {
                    response = InputGameAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.InGameNeedsTarget.Equals(currentState))
                {
                    response = InputGameNeedsTargetAction.TranslateInputValue(uiInputValue);
                }

                else if (GameState.Inventory.Equals(currentState))
                {
                    response = InputInventoryScreenAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.Character.Equals(currentState))
                {
                    response = InputCharacterScreenAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.Talents.Equals(currentState))
                {
                    response = InputTalentsScreenAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.Quests.Equals(currentState))
                {
                    response = InputQuestsScreenAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.Spells.Equals(currentState))
                {
                    response = InputSpellsScreenAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.ViewingMap.Equals(currentState))
                {
                    response = InputMapScreenAction.TranslateInputValue(uiInputValue);
                }
                else if (GameState.DebugConsole.Equals(currentState))
                {
                    response = InputDebugConsoleAction.TranslateInputValue(uiInputValue);
                }
                else if (currentState is CustomOutOfGameGS)
                {
                    (currentState as CustomOutOfGameGS).ProcessInputValue(uiInputValue);
                }
            }
            response.ExecuteAction();
            // The cursor is shown whenever CursorManager asks for it or the state is anything
            // other than InGame or InGameNeedsTarget.
            if (CursorManager.ShowsMousePointerInGame()
                || (currentState != GameState.InGame && currentState != GameState.InGameNeedsTarget))
            {
                CursorManager.ShowCursor(true);
            }
            else
            {
                CursorManager.ShowCursor(false);
            }
            if (ignoreNewStateFromAction)
            {
                ignoreNewStateFromAction = false;
            }
            else
            {
                // A null new state leaves the current state unchanged.
                GameState newState = response.GetNewGameState();
                if (newState != null)
                {
                    SetCurrentGameState(newState);
                }
            }
        }
        return response;
    }

    private void ManageRewiredInputForCharSheets()
    {
        // Info-sheet screens enable the InfoSheets maps and disable InGame and NeedsTarget;
        // ActionBar stays enabled in both modes.
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "InfoSheets");
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "InGame");
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "NeedsTarget");
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "ActionBar");
    }
    private void ManageRewiredInputForNoneCharSheets()
    {
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "InfoSheets");
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "InGame");
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "NeedsTarget");
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "ActionBar");
    }

    public void NeedTargetForActionAction()
    {
        SetCurrentGameState(GameState.InGameNeedsTarget);
    }

    public void SetCurrentGameState(GameState gameState)
    {
        currentState = gameState;

        // Inventory, Character, Talents, ViewingMap, Spells and Quests use the sheet maps; every
        // other state, including DebugConsole and InGameNeedsTarget, restores the in-game maps.
        if (GameState.Inventory.Equals(currentState)
         || GameState.Character.Equals(currentState)
         || GameState.Talents.Equals(currentState)
         || GameState.ViewingMap.Equals(currentState)
         || GameState.Spells.Equals(currentState)
         || GameState.Quests.Equals(currentState))
        {
            ManageRewiredInputForCharSheets();
        }
        else
        {
            ManageRewiredInputForNoneCharSheets();
        }
    }

    /// <summary>
    /// Sets the state now and makes the next processed frame ignore its action's requested state,
    /// so the state set here is not replaced right away by that action.
    /// </summary>
    public void SetCurrentGameStateAndIgnoreNewStateFromAction(GameState gameState)
    {
        SetCurrentGameState(gameState);
        ignoreNewStateFromAction = true;
    }

    public GameState GetCurrentGameState()
    {
        return currentState;
    }

}

/*
 * Collects parameterless static methods that input actions store as delegates, such as the
 * talents-screen table passing WrappedActions.CloseInfoScreens. Each one reaches game objects
 * through GameManager.instance, mostly the player, the extended GUI, the current level or the
 * keyboard button navigator. Most simply forward the call, but a few guard or branch first: menu
 * opening during a continuous action, clicks right after an info screen, debug console outside the
 * editor, and the toggling stop of continuous actions.
 */
using UnityEngine;

/*
    contains one method for every input action
*/
public class WrappedActions
{
    // ********
    // INVENTORY
    // ****

    public static void CycleSubCategoryRight()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.CycleSubCategoryRight();
    }

    public static void CycleSubCategoryLeft()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.CycleSubCategoryLeft();
    }

    public static void ToggleItemCategory()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.ToggleItemCategory();
    }

    public static void DoDefaultAction()
    {
        // 'VeryBasic' default action: Equip, Use, consume...
        GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.DoDefaultAction();
    }

    public static void SwapWeaponFromInventory()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.ChangeWeaponSet();
    }

    public static void DropFromInventory()
    {
        // The item detail may be null when nothing is selected, and then the drop does nothing.
        UIItemDetail puid = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail;
        if (puid != null)
            puid.DropAction();


    }

    // END INVENTORY
    // *********************


    // MAIN GAME FUNCTIONALITY

    public static void OpenMenu()
    {
        // The menu does not open while the player is in a continuous action.
        if (!GameManager.instance.player.isDoingContinousAction)
        {
            GameManager.instance.uiHandler.uiMenu.OpenMenu();
        }

    }

    public static void MoveUp()
    {
        GameManager.instance.player.AttemptMoveUp();
    }

    public static void MoveDown()
    {
        GameManager.instance.player.AttemptMoveDown();
    }

    public static void MoveLeft()
    {
        GameManager.instance.player.AttemptMoveLeft();
    }

    public static void MoveRight()
    {
        GameManager.instance.player.AttemptMoveRight();
    }


    public static void MoveUpLeft()
    {
        GameManager.instance.player.AttemptMoveUpLeft();
    }

    public static void MoveUpRight()
    {
        GameManager.instance.player.AttemptMoveUpRight();
    }

    public static void MoveDownLeft()
    {
        GameManager.instance.player.AttemptMoveDownLeft();
    }

    public static void MoveDownRight()
    {
        GameManager.instance.player.AttemptMoveDownRight();
    }

    public static void Wait()
    {
        GameManager.instance.player.WaitAction();
    }

    public static void Rest()
    {
        GameManager.instance.player.Rest();
    }

    public static void ContinousMove()
    {
        GameManager.instance.player.ContinousAction();
    }
    /// <summary>
    /// The checks run in priority order: a running continuous action is only stopped; otherwise a
    /// tile with an exit that the level is looking at takes the player there; only when neither
    /// holds does the player try to change level. Reordering them would make the same key start
    /// travel while the player is still moving.
    /// </summary>
    public static void ChangeLevelOrStopContinuesMove()
    {
        if (GameManager.instance.player.isDoingContinousAction)
        {
            GameManager.instance.player.StopContinuesAction();
            return;
        }

        // if we are at an exit tile, go to the exit
        Level level = GameManager.instance.GetCurrentLevel();
        if (level.lookingAtTileWithExit != null)
        {
            GameManager.instance.player.TryToGoToTarget(level.lookingAtTileWithExit);
            return;
        }


        GameManager.instance.player.TryToChangeLevel();

    }

    public static void PickItem()
    {
        GameManager.instance.player.PickUp();
    }

    public static void PickUpDetails()
    {
        GameManager.instance.player.PickUpDetails();
    }

    public static void ShowItemsOnFloor()
    {
        GameManager.instance.player.ShowItemsOnFloor();
    }

    public static void ChangeWeaponSet()
    {
        GameManager.instance.player.SwapWeaponSet();
    }


    public static void UIMoveLeft()
    {
        ButtonKeyboardNavegator.MoveLeft();
    }

    public static void UIMoveRight()
    {
        ButtonKeyboardNavegator.MoveRight();
    }

    public static void UIMoveUp()
    {
        ButtonKeyboardNavegator.MoveUp();
    }

    public static void UIMoveDown()
    {
        ButtonKeyboardNavegator.MoveDown();
    }


    public static void ExecuteKeyBoardSelected()
    {
        // Runs the action of whichever button the keyboard navigator currently has selected.
        ButtonKeyboardNavegator.ExecuteKeyBoardActionOnCurrent();

    }

    /// <summary>
    /// Show inventory screen
    /// </summary>
    public static void ViewInventory()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.ShowInventoryInfoAction();
    }

    public static void ViewCharacterInfo()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.ShowCharacterInfoAction();
    }

    public static void ViewTalentInfo()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.ShowTalentInfoAction();
    }


    public static void ViewQuestsInfo()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfoAction();
    }

    public static void ViewSpellsInfo()
    {
        if (GameManager.instance.player.CanUseSpells())
            GameManager.instance.uiHandler.uiExtendedGUI.ShowSpellsInfoAction();
    }

    /// <summary>
    /// Tab cycling always opens the spells screen first. If the player cannot use spells, it goes
    /// straight on to the character info screen, so cycling still lands on a usable screen;
    /// ViewSpellsInfo opens nothing in that case.
    /// </summary>
    public static void ViewSpellsInfoByTab()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.ShowSpellsInfoAction();
        if (!GameManager.instance.player.CanUseSpells())
            WrappedActions.ViewCharacterInfo(); //we select the info-sheet screen as second option	
    }

    public static void ViewMapInfo()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.ShowMapInfoAction();
    }



    public static void CloseInfoScreens()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.CloseExtendedGUIAction();
    }


    /// <summary>
    /// Same call as CloseInfoScreens; closing the quests screen closes the whole extended GUI.
    /// </summary>
    public static void CloseQuestsScreen()
    {
        GameManager.instance.uiHandler.uiExtendedGUI.CloseExtendedGUIAction();

    }


    public static void UseTool()
    {
        GameManager.instance.player.UseToolAction();
    }

    public static void ChangeDoorState()
    {
        GameManager.instance.player.ChangeDoorStateAction();
    }

    public static void KickAction()
    {
        GameManager.instance.player.KickAction();

    }

    public static void LookAction()
    {
        GameManager.instance.player.LookAction();

    }

    public static void ThrowAction()
    {
        GameManager.instance.player.ThrowAction();

    }

    public static void SwapPosition()
    {
        GameManager.instance.player.SwapPosition();
    }



    /// <summary>
    /// Public Hooks for Input Actions
    /// </summary>
    public static void OpenDebugConsole()
    {
        // The console opens only when running inside the Unity editor; in a build the key does
        // nothing.
        if (Application.isEditor)
        {
            GameManager.instance.uiHandler.OpenCloseDebugConsole();
        }
    }


    /// <summary>
    /// Mouse action to perform depending on the context.
    /// </summary>
    public static void ProcessClick()
    {

        // The first click after the player has been in an info screen is consumed and the flag
        // cleared, so that click does not also act in the game world; the next click goes to the
        // player.
        if (GameManager.instance.wasInInfoScreen)
        {
            GameManager.instance.wasInInfoScreen = false;
            return;
        }

        GameManager.instance.player.ProcessClick();
    }

    public static void LookForExit()
    {
        GameManager.instance.GetCurrentLevel().LookAtExit();
    }

    public static void ProcessRightClick()
    {
        // Same one-shot consumption as ProcessClick, applied to the right button.
        if (GameManager.instance.wasInInfoScreen)
        {
            GameManager.instance.wasInInfoScreen = false;
            return;
        }

        GameManager.instance.player.ProcessRightClick();
    }

    public static void MouseMoving()
    {
        GameManager.instance.player.ProcessMouseMovement();

    }

    public static void ProcessAutoExplore()
    {
        // The same key works as a toggle: pressing it during a continuous action only stops that
        // action, and auto-explore starts on a later press.
        if (GameManager.instance.player.isDoingContinousAction) // try to leave if the player is doing x
        {
            GameManager.instance.player.StopContinuesAction();
            return;
        }

        GameManager.instance.player.ProcessAutoExplore(true);
    }



    #region actionbars, actions on ActionBar, actions from ActionBar

    /// <summary>
    /// Index mapping for the active action bar: keys 1 to 9 use buttons 0 to 8, key 0 uses button
    /// 9, and F1 to F10 use buttons 10 to 19. ActionF10 needs at least 20 buttons on the bar.
    /// </summary>
    public static void Action1() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[0].Execute(); }
    public static void Action2() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[1].Execute(); }
    public static void Action3() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[2].Execute(); }
    public static void Action4() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[3].Execute(); }
    public static void Action5() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[4].Execute(); }
    public static void Action6() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[5].Execute(); }
    public static void Action7() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[6].Execute(); }
    public static void Action8() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[7].Execute(); }
    public static void Action9() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[8].Execute(); }
    public static void Action0() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[9].Execute(); }
    public static void ActionF1() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[10].Execute(); }
    public static void ActionF2() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[11].Execute(); }
    public static void ActionF3() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[12].Execute(); }
    public static void ActionF4() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[13].Execute(); }
    public static void ActionF5() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[14].Execute(); }
    public static void ActionF6() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[15].Execute(); }
    public static void ActionF7() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[16].Execute(); }
    public static void ActionF8() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[17].Execute(); }
    public static void ActionF9() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[18].Execute(); }
    public static void ActionF10() { GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[19].Execute(); }

    /// <summary>
    /// Switches which bar the Action methods above index into, since each of them asks GameManager
    /// for the currently active bar at call time.
    /// </summary>
    public static void PreviousActionBar()
    {
        GameManager.instance.actionBarsController.GoToPreviusActionBar();
    }

    public static void NextActionBar()
    {
        GameManager.instance.actionBarsController.GoToNextActionBar();
    }

    #endregion


    #region TargetSpell

    public static void MoveTargetUp()
    {
        GameManager.instance.player.MoveTargetUp();
    }

    public static void MoveTargetDown()
    {
        GameManager.instance.player.MoveTargetDown();
    }

    public static void MoveTargetLeft()
    {
        GameManager.instance.player.MoveTargetLeft();
    }

    public static void MoveTargetRight()
    {
        GameManager.instance.player.MoveTargetRight();
    }

    public static void MoveTargetUpLeft()
    {
        GameManager.instance.player.MoveTargetUpLeft();
    }

    public static void MoveTargetUpRight()
    {
        GameManager.instance.player.MoveTargetUpRight();
    }

    public static void MoveTargetDownLeft()
    {
        GameManager.instance.player.MoveTargetDownLeft();
    }

    public static void MoveTargetDownRight()
    {
        GameManager.instance.player.MoveTargetDownRight();
    }

    public static void ClickTarget()
    {
        GameManager.instance.player.ConfirmTargetWithMouse();
    }

    public static void MoveTarget()
    {
        // Keyboard-free target movement follows the mouse only while the in-game pointer is shown.
        if (CursorManager.ShowsMousePointerInGame())
            GameManager.instance.player.MoveTarget();
    }

    public static void ConfirmTarget()
    {
        GameManager.instance.player.ConfirmTarget();
    }

    public static void ConfirmRangedTarget()
    {
        GameManager.instance.player.ConfirmRangedTarget();
    }

    /// <summary>
    /// Leaves target selection without confirming; ConfirmTarget, ConfirmRangedTarget and
    /// ClickTarget are the ways that accept a target.
    /// </summary>
    public static void CloseTargetState()
    {
        GameManager.instance.player.CloseSelectTargetState();
    }

    #endregion
}

// Stand-in for the key layout that Rewired's Input Manager would hold in the scene: the default keyboard map of each category.
namespace Rewired
{
    internal static class DefaultKeys
    {
        /// <summary>Actions the game polls that its generated constants lack: name, id, category.</summary>
        internal static readonly (string name, int id, string category)[] OwnActions =
        {
            ("ConfirmAlt", 67, "Shared"), ("PickUpDetails", 68, "InGame"), ("ShowItemsOnFloor", 69, "InGame"),
            ("Console", 70, "NoneOverridable"), ("PreviousActionBar", 71, "ActionBar"), ("NextActionBar", 72, "ActionBar")
        };

        /// <summary>Bindings in this map are fixed: a conflict with one of them is protected.</summary>
        internal const string ProtectedMap = "NoneOverridable";

        /// <summary>The info-sheet map starts disabled, as the game starts in play.</summary>
        internal const string StartDisabledMap = "InfoSheets";

        /// <summary>
        /// Map category, then its bindings as Action=Key or Action=Modifier+Key. The view keys sit in the
        /// Shared map, which is never disabled, so they open and switch the info sheets alike.
        /// </summary>
        internal static readonly (string map, string bindings)[] Maps =
        {
            ("NoneOverridable", "Confirm=Return Cancel=Escape Wait=Keypad5 Console=BackQuote MoveUpAlt=UpArrow " +
                "MoveDownAlt=DownArrow MoveLeftAlt=LeftArrow MoveRightAlt=RightArrow"),
            ("Shared", "MoveUp=Keypad8 MoveDown=Keypad2 MoveLeft=Keypad4 MoveRight=Keypad6 MoveUpLeft=Keypad7 " +
                "MoveUpRight=Keypad9 MoveDownLeft=Keypad1 MoveDownRight=Keypad3 ConfirmAlt=Space SwapWeapon=W " +
                "ViewInventory=I ViewCharacterInfo=C ViewQuestsInfo=Q ViewSpellsInfo=S ViewTalentInfo=N ToggleMap=M"),
            ("InGame", "WaitAlt=Period Rest=R ContinousMove=Z ChangeLevel=Shift+Period PickItem=G PickUpDetails=Shift+G " +
                "ShowItemsOnFloor=Tab UseTool=U ChangeDoorState=O Kick=K Look=L Throw=T SwapPosition=P LookForExit=E AutoExplore=X"),
            ("NeedsTarget", "ConfirmTarget=KeypadEnter ConfirmRangedTarget=F"),
            ("InfoSheets", "TabWindow=Tab ToggleItemCategory=V DefaultInventoryAction=E DropFromInventory=D"),
            ("ActionBar", "Action0=Alpha0 Action1=Alpha1 Action2=Alpha2 Action3=Alpha3 Action4=Alpha4 Action5=Alpha5 " +
                "Action6=Alpha6 Action7=Alpha7 Action8=Alpha8 Action9=Alpha9 ActionF1=F1 ActionF2=F2 ActionF3=F3 ActionF4=F4 " +
                "ActionF5=F5 ActionF6=F6 ActionF7=F7 ActionF8=F8 ActionF9=F9 ActionF10=F10 PreviousActionBar=Minus NextActionBar=Equals")
        };
    }
}

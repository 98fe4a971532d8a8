//This file has been auto generated. Do not modify or your changes will be lost.
//It is recommended to utilize the Reference Table to reference this data rather than rely on a file as the source for your tables.
using Rewired.Dev;

namespace RewiredConsts {
    /// <summary>
    /// Holds 64 int action IDs, each tagged through ActionIdFieldInfoAttribute with a category name
    /// and a friendly name equal to the constant's own name. The values are all distinct but
    /// neither contiguous nor in declaration order: 0 to 24, 26 to 55 and 58 to 66 are used,
    /// leaving 25, 56 and 57 free. Being const, each value is copied into calling code at compile
    /// time, so a changed number only takes effect in assemblies rebuilt against it.
    /// </summary>
    public static class Action {
        /// <summary>
        /// The category names used in this class (Shared, InGame, NeedsTarget, ActionBar,
        /// InfoSheets) match constant names in RewiredConsts.Category; Default and NoneOverridable
        /// have no action listed here.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "Confirm")]
        public const int Confirm = 18;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveUp")]
        public const int MoveUp = 47;
        /// <summary>
        /// Each Alt move has its own ID apart from its base move, 63 against 47 here, so a
        /// comparison against MoveUp alone never matches MoveUpAlt. The Alt values also run in a
        /// different order (Down 60, Left 61, Right 62, Up 63) than the base ones (Up 47, Down 48,
        /// Left 49, Right 50).
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveUpAlt")]
        public const int MoveUpAlt = 63;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveDown")]
        public const int MoveDown = 48;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveDownAlt")]
        public const int MoveDownAlt = 60;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveLeft")]
        public const int MoveLeft = 49;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveLeftAlt")]
        public const int MoveLeftAlt = 61;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveRight")]
        public const int MoveRight = 50;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveRightAlt")]
        public const int MoveRightAlt = 62;
        /// <summary>
        /// The four diagonals take 51 to 54 going clockwise from up-left (UpLeft 51, UpRight 52,
        /// DownRight 53, DownLeft 54), right after the cardinal moves at 47 to 50.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveUpLeft")]
        public const int MoveUpLeft = 51;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveUpRight")]
        public const int MoveUpRight = 52;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveDownRight")]
        public const int MoveDownRight = 53;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "MoveDownLeft")]
        public const int MoveDownLeft = 54;
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "Cancel")]
        public const int Cancel = 55;
        /// <summary>
        /// SwapWeapon sits in the Shared category yet holds ID 0, so 0 names a real action here and
        /// cannot double as an unset action value.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "Shared", friendlyName = "SwapWeapon")]
        public const int SwapWeapon = 0;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "LookForExit")]
        public const int LookForExit = 2;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "AutoExplore")]
        public const int AutoExplore = 3;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "ChangeDoorState")]
        public const int ChangeDoorState = 5;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "Kick")]
        public const int Kick = 6;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "Look")]
        public const int Look = 7;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "Throw")]
        public const int Throw = 8;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "SwapPosition")]
        public const int SwapPosition = 10;
        /// <summary>
        /// UseTool is declared after the other InGame actions but holds 1, filling the gap between
        /// SwapWeapon at 0 and LookForExit at 2.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "UseTool")]
        public const int UseTool = 1;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "Rest")]
        public const int Rest = 20;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "ContinousMove")]
        public const int ContinousMove = 21;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "PickItem")]
        public const int PickItem = 22;
        /// <summary>
        /// Here the Alt variant holds the lower value, 23 against ChangeLevel's 24, unlike the move
        /// actions where each Alt is higher.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "ChangeLevelAlt")]
        public const int ChangeLevelAlt = 23;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "ChangeLevel")]
        public const int ChangeLevel = 24;
        /// <summary>
        /// Wait is 26 and WaitAlt is 59; no constant uses 25, so the sequence skips one value
        /// between ChangeLevel at 24 and Wait.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "Wait")]
        public const int Wait = 26;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "WaitAlt")]
        public const int WaitAlt = 59;
        [ActionIdFieldInfoAttribute(categoryName = "InGame", friendlyName = "OpenMenu")]
        public const int OpenMenu = 65;
        /// <summary>
        /// Of the NeedsTarget trio the Alt variant has the middle ID: ConfirmRangedTarget 9,
        /// ConfirmTargetAlt 19, ConfirmTarget 58, the last following the unused 56 and 57.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "NeedsTarget", friendlyName = "ConfirmRangedTarget")]
        public const int ConfirmRangedTarget = 9;
        [ActionIdFieldInfoAttribute(categoryName = "NeedsTarget", friendlyName = "ConfirmTargetAlt")]
        public const int ConfirmTargetAlt = 19;
        [ActionIdFieldInfoAttribute(categoryName = "NeedsTarget", friendlyName = "ConfirmTarget")]
        public const int ConfirmTarget = 58;
        /// <summary>
        /// Action bar slots are contiguous: ActionN is 27 + N for N from 0 to 9 (Action4 = 27 + 4 =
        /// 31) and ActionFN is 36 + N for N from 1 to 10 (ActionF3 = 36 + 3 = 39), so IDs 27 to 46
        /// cover all twenty entries.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action0")]
        public const int Action0 = 27;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action1")]
        public const int Action1 = 28;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action2")]
        public const int Action2 = 29;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action3")]
        public const int Action3 = 30;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action4")]
        public const int Action4 = 31;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action5")]
        public const int Action5 = 32;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action6")]
        public const int Action6 = 33;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action7")]
        public const int Action7 = 34;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action8")]
        public const int Action8 = 35;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "Action9")]
        public const int Action9 = 36;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF1")]
        public const int ActionF1 = 37;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF2")]
        public const int ActionF2 = 38;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF3")]
        public const int ActionF3 = 39;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF4")]
        public const int ActionF4 = 40;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF5")]
        public const int ActionF5 = 41;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF6")]
        public const int ActionF6 = 42;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF7")]
        public const int ActionF7 = 43;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF8")]
        public const int ActionF8 = 44;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF9")]
        public const int ActionF9 = 45;
        [ActionIdFieldInfoAttribute(categoryName = "ActionBar", friendlyName = "ActionF10")]
        public const int ActionF10 = 46;
        /// <summary>
        /// InfoSheets IDs are 4, 11 to 17, 64 and 66; ToggleMap at 4 sits apart from the contiguous
        /// 11 to 17 block of view and toggle actions.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ToggleMap")]
        public const int ToggleMap = 4;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ViewInventory")]
        public const int ViewInventory = 11;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ToggleItemCategory")]
        public const int ToggleItemCategory = 12;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "TabWindow")]
        public const int TabWindow = 13;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ViewCharacterInfo")]
        public const int ViewCharacterInfo = 14;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ViewQuestsInfo")]
        public const int ViewQuestsInfo = 15;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ViewSpellsInfo")]
        public const int ViewSpellsInfo = 16;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "ViewTalentInfo")]
        public const int ViewTalentInfo = 17;
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "DropFromInventory")]
        public const int DropFromInventory = 66;
        /// <summary>
        /// DefaultInventoryAction is 64 though declared after DropFromInventory at 66; 65 belongs
        /// to OpenMenu in InGame, so these two InfoSheets actions are not adjacent.
        /// </summary>
        [ActionIdFieldInfoAttribute(categoryName = "InfoSheets", friendlyName = "DefaultInventoryAction")]
        public const int DefaultInventoryAction = 64;
    }
}

//This file has been auto generated. Do not modify or your changes will be lost.
//It is recommended to utilize the Reference Table to reference this data rather than rely on a file as the source for your tables.
using Rewired.Dev;

namespace RewiredConsts {
    /// <summary>
    /// Category ids are Rewired map category ids and have gaps, so they cannot index an array sized
    /// by count.
    /// </summary>
    public static class Category {
        public const int Default = 0;
        public const int InGame = 1;
        public const int NeedsTarget = 7;
        public const int InfoSheets = 12;
        public const int Shared = 13;
        public const int ActionBar = 14;
        public const int NoneOverridable = 15;
    }
}

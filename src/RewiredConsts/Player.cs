//This file has been auto generated. Do not modify or your changes will be lost.
//It is recommended to utilize the Reference Table to reference this data rather than rely on a file as the source for your tables.
using Rewired.Dev;

namespace RewiredConsts {
    /// <summary>
    /// System uses the id 9999999 so it stays apart from regular player ids, which here start at 0.
    /// </summary>
    public static class Player {
        [PlayerIdFieldInfoAttribute(friendlyName = "System")]
        public const int System = 9999999;
        [PlayerIdFieldInfoAttribute(friendlyName = "Player")]
        public const int Player0 = 0;
    }
}

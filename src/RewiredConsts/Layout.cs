//This file has been auto generated. Do not modify or your changes will be lost.
//It is recommended to utilize the Reference Table to reference this data rather than rely on a file as the source for your tables.
using Rewired.Dev;

namespace RewiredConsts {
    /// <summary>
    /// Every controller type exposes a single layout, id 0, and the same value appears under each
    /// nested class.
    /// </summary>
    public static class Layout {
        public static class CustomController {
            public const int Default = 0;
        }
        public static class Joystick {
            public const int Default = 0;
        }
        public static class Keyboard {
            public const int Default = 0;
        }
        public static class Mouse {
            public const int Default = 0;
        }
    }
}

// Stand-in for Rewired's keyboard, modifier, controller and axis enums.
namespace Rewired
{
    public enum KeyboardKeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return, Escape, Tab, Backspace, BackQuote,
        Minus, Equals, LeftBracket, RightBracket, Comma, Period, Slash, Semicolon, Quote, Backslash,
        Insert, Delete, Home, End, PageUp, PageDown
    }

    public enum ModifierKey { None, Control, Shift, Alt }

    /// <summary>
    /// Rewired also has Mouse, Joystick and Custom controllers; this stub has only Keyboard.
    /// </summary>
    public enum ControllerType { Keyboard }

    public enum AxisRange { Positive }
}

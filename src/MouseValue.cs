/*
 * Reads mouse button releases and tracks the cursor position between reads. Shared static
 * instances stand for click combinations. GetMouseInput returns one of them while recording the
 * current and previous pixel positions, which MousePositionChanged then compares.
 */
using UnityEngine;

public class MouseValue
{
    private static readonly int LEFT_MOUSE_BUTTON_CODE = 0;
    private static readonly int RIGHT_MOUSE_BUTTON_CODE = 1;

    public static readonly MouseValue NoClick             = new MouseValue(false, false);
    public static readonly MouseValue LeftClick           = new MouseValue(true , false);
    public static readonly MouseValue RightClick          = new MouseValue(false, true );
    public static readonly MouseValue LeftRightClick      = new MouseValue(true , true );
    public static readonly MouseValue LeftClickAndHold    = new MouseValue(true , false, true);
    public static readonly MouseValue RightClickAndHold   = new MouseValue(false, true , true);
    public static readonly MouseValue LeftRightClickAndHold = new MouseValue(true , true , true);

    public readonly bool lmb;
    public readonly bool rmb;

    public static Vector2 mousePixelPosition;
    public static Vector2 mousePixelPreviusPosition;

    /// <summary>
    /// Compared against the squared distance, so a 2 by 2 pixel move (8) does not count as moved
    /// but a 3 by 0 move (9) does.
    /// </summary>
    private static readonly float MOVED_THRESHOLD = 8;

    public MouseValue(bool lmb, bool rmb) : this(lmb, rmb, false)
    { 
    }
    
    public MouseValue(bool lmb, bool rmb, bool holding)
    {        
        this.lmb = lmb;
        this.rmb = rmb;
        // Every construction, including each static instance above, resets both shared positions
        // to the origin.
        mousePixelPosition = new Vector2(0, 0);
        mousePixelPreviusPosition = new Vector2(0, 0);
    }

    public static MouseValue GetMouseInput()
    {
        // GetMouseButtonUp is true only in the frame a button is released, so a button being held
        // down reports NoClick.
        bool leftClick  = Input.GetMouseButtonUp(LEFT_MOUSE_BUTTON_CODE);
        bool rightClick = Input.GetMouseButtonUp(RIGHT_MOUSE_BUTTON_CODE);
        Vector2 mouseInput = Input.mousePosition;

        MouseValue response;

        if (!leftClick && !rightClick)
        {
            response = NoClick;
        }
        else if (leftClick)
        {
            response = LeftClick;
        }
        else if (rightClick)
        {
            response = RightClick;
        }
        else
        {
            response = LeftRightClick;
        }

        // The previous position is whatever the last GetMouseInput call recorded, so
        // MousePositionChanged measures movement between two consecutive calls.
        mousePixelPreviusPosition = mousePixelPosition;
        mousePixelPosition = mouseInput;
        return response;
    }

    public static bool MousePositionChanged()
    {
        return (!mousePixelPosition.Equals(mousePixelPreviusPosition)
             && ((mousePixelPosition - mousePixelPreviusPosition).sqrMagnitude > MOVED_THRESHOLD));
    }
}

/*
 * Numbers mouse and related input actions in one byte, from Unknown at 0, the default for an unset
 * value, up to 24. Most buttons have separate down and up members, and some members build the Ctrl
 * or Shift modifier into the action itself.
 */
namespace Common.Client.Models
{
    public enum MouseAction : byte
    {
        Unknown = 0,
        Move = 1,
        LeftClick = 2,
        RightClick = 3,
        DoubleClick = 4,
        MiddleClick = 5,
        WheelUp = 6,
        WheelDown = 7,
        LeftClickDown = 8,
        LeftClickUp = 9,
        RightClickDown = 10,
        RightClickUp = 11,
        MiddleClickDown = 12,
        MiddleClickUp = 13,
        KeyPress = 14,
        XButton1ClickDown = 15,
        XButton2ClickDown = 16,
        XButton1ClickUp = 17,
        XButton2ClickUp = 18,
        CtrlLeftMouseDown = 19,
        CtrlLeftMouseUp = 20,
        ShiftLeftMouseDown = 21,
        ShiftLeftMouseUp = 22,
        CtrlWheelDown = 23,
        CtrlWheelUp = 24,
    }
}

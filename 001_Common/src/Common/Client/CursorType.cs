/*
 * Lists cursor shapes as one-byte values. Only Default is numbered, and each later member takes
 * the previous value plus one, ending with Arrow at 27, so inserting or reordering members shifts
 * every later value.
 */
namespace Common.Client
{
    public enum CursorType : byte
    {
        Default = 0,
        AppStarting,
        Cross,
        IBeam,
        No,
        SizeAll,
        SizeNESW,
        SizeNS,
        SizeNWSE,
        SizeWE,
        UpArrow,
        WaitCursor,
        Help,
        HSplit,
        VSplit,
        NoMove2D,
        NoMoveHoriz,
        NoMoveVert,
        PanEast,
        PanNE,
        PanNorth,
        PanNW,
        PanSE,
        PanSouth,
        PanSW,
        PanWest,
        Hand,
        Arrow
    }
}

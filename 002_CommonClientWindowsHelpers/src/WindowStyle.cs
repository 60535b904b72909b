using System;

namespace Common.Client.Windows
{
    /// <summary>
    /// Extended window styles.
    /// </summary>
    [Flags]
    public enum WindowStyle : uint
    {
        WS_EX_TRANSPARENT = 0x00000020,
        WS_EX_LAYERED = 0x00080000
    }
}

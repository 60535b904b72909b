/*
 * Names the commands that can be sent, as one-byte values with gaps at 6, 7 and 10 to 13 that
 * match no member.
 */
namespace Common.Client
{
    public enum CommandName : byte
    {
        TaskManager = 1,
        AltTab = 2,
        CtrlAltDel = 3,
        Win = 4,
        CtrlWin = 5,
        BlockInput = 8,
        UnblockInput = 9,
        Services = 14,
        ControlPanel = 15,
        SystemConf = 16,
        Registry = 17,
        Command = 18,
        PowerShell = 19,
    }
}

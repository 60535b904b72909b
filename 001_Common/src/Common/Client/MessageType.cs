/*
 * Numbers every kind of message exchanged between clients, the relay server and unattended
 * computers, one byte each.
 */
namespace Common.Client
{
    /// <summary>
    /// Every value is explicit, leaving 2, 4 and 5 unused and a gap between 27 and 65. A new member
    /// must fit in a byte, from 0 to 255, and take a number no other member uses.
    /// </summary>
    public enum MessageType : byte // Note: changing MessageType order will make client & server incompatible
	{
        //Shared messages
        SharerConnection = 1,
        ScreenFrame = 3,
        UploadCommand = 6,
        UploadFile = 7,
        Chat = 8,
        ChangeUsername = 9,
        CannotConnect = 10,
        GetRoomUsernames = 11,
        SharerInfo = 12,
        SharerMouse = 13,
        ClipboardChanged = 14,
        MouseInput = 15,
        KeyboardInput = 16,
        SharerHasLeft = 17,
        SharerSessionSwitch = 18,
        ChangeMonitor = 19,
        NoViewerLeft = 20,
        SendCommand = 21,
        CannotCaptureSession = 22,
        ViewerConnection = 23,
        LicenseIsTrial = 24,
        VideoQuality = 25,
        ValidatePassword = 26,
        RerunAsAdmin = 27,
        //Unattended computer -> Relay server
        UnattendedInitialization = 65,
        UnattendedKeepAlive = 66,
        //Relay server -> Unattended computer
        UnattendedIncomingSession = 67,
        UnattendedCommandEvent = 68,

        MemoryDump = 69,
        MemoryDumpResponse = 70,
    }
}

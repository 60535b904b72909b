/*
 * Carries why the sharer's Windows session changed, as one byte after the six-byte header, and
 * turns that reason into text for the viewer. The byte is cast straight to and from
 * Microsoft.Win32.SessionSwitchReason, so the numbers on the wire are that enum's values.
 * GetTextReason joins a line naming the event and a line asking the viewer to wait.
 */
using System;
using Microsoft.Win32;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Client 1) Sharer: notify relay that the sharer's session switched
    ///     Server 1) Relay: notify viewer(s) that the corresponding session switched
    ///     Client 2) Viewer(s): notify user that the session has switched
    ///     (2 bytes) message type (x00 12)
    ///     (4 bytes) total message length
    ///     (1 byte) reason (x01 console connect, x02 console disconnect, x03 remote connect, x04 remote disconnect, x05 session logon, x06 session logoff)
    /// </summary>
    public class SharerSessionSwitchMessage : GenericMessage
    {
        /// <summary>
        /// Any reason without a case, such as SessionRemoteControl or an undefined byte, returns an
        /// empty string.
        /// </summary>
        public string GetTextReason()
        {
            var strReason = "";
            switch (Reason)
            {
                // The second line depends on the reason. Logon asks the viewer to wait for the
                // screen to be shared back, lock to wait for the unlock, and remote or console
                // disconnect to wait for the sharer to log back in. The other cases use the
                // general wait line.
                case SessionSwitchReason.SessionLogon:
                    strReason = Lang.Translate("V1", "TheLastSharerHasLoggedOn") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilTheScreenIsSharedBack");
                    break;
                case SessionSwitchReason.SessionLogoff:
                    strReason = Lang.Translate("V1", "TheLastSharerHasLoggedOff") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilAScreenIsShared");
                    break;

                // Lock and unlock are enum values 7 and 8, so they are sent the same way as the
                // six reasons listed in the layout.
                case SessionSwitchReason.SessionLock:
                    strReason = Lang.Translate("V1", "TheLastSharerHasLockedHisSession") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilTheSharerUnlocksHisSession");
                    break;

                case SessionSwitchReason.SessionUnlock:
                    strReason = Lang.Translate("V1", "TheLastSharerHasUnlockedHisSession") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilAScreenIsShared");
                    break;

                case SessionSwitchReason.RemoteConnect:
                    strReason = Lang.Translate("V1", "TheLastSharerHasConnectedRemotely") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilAScreenIsShared");
                    break;

                case SessionSwitchReason.RemoteDisconnect:
                    strReason = Lang.Translate("V1", "TheLastSharerHasDisconnectedRemotely") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilTheSharerLogsBack");
                    break;

                case SessionSwitchReason.ConsoleConnect:
                    strReason = Lang.Translate("V1", "TheLastSharerHasConnectedFromTheConsole") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilAScreenIsShared");
                    break;
                case SessionSwitchReason.ConsoleDisconnect:
                    strReason = Lang.Translate("V1", "TheLastSharerHasDisconnectedFromTheConsole") + Environment.NewLine +
                                Lang.Translate("V1", "PleaseWaitUntilTheSharerLogsBack");
                    break;
            }

            return strReason;
        }

        public SessionSwitchReason Reason { get; private set; }

        /// <summary>
        /// Only the low byte of the int is kept: 261 becomes 5, which is SessionLogon.
        /// </summary>
        public SharerSessionSwitchMessage(int reason)
        {
            this.Reason = (SessionSwitchReason)(byte)reason;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.SharerSessionSwitch;
            }
        }

        public override byte[] GetRawMessage()
        {
            // The header plus the single reason byte makes 7 bytes in all.
            int messageLength = 6 + 1;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.SharerSessionSwitch; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            buffer[6] = (byte)Reason;

            return buffer;
        }

        /// <summary>
        /// Reads the reason from offset 6, so a seven-byte message is enough.
        /// </summary>
        public static GenericMessage GetMessage(byte[] message)
        {
            return new SharerSessionSwitchMessage(message[6]);
        }
    }
}

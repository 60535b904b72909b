using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Sharer->Relay: tell relay that the sharer has left (if it closed its tab)
    ///     Relay->Viewer: tell viewer that the sharer has left (so that it stops the interval that asks for screenshots)
    ///     (2 bytes) message type (x00 11)
    ///     (4 bytes) total message length
    /// </summary>
    public class SharerHasLeftMessage : GenericMessage
    {
        /// <summary>
        /// Returns fixed text, since this message carries no data.
        /// </summary>
        public string GetText()
        {
            return Lang.Translate("V1", "TheLastSharerHasLeftTheRoom") + Environment.NewLine +
                   Lang.Translate("V1", "PleaseWaitUntilAScreenIsShared");
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.SharerHasLeft;
            }
        }
        public override byte[] GetRawMessage()
        {
            // Header only, with no body.
            int messageLength = 4 + 2; // 4 bytes for the message length, 2 for the message type
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.SharerHasLeft; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            return new SharerHasLeftMessage();
        }
    }
}

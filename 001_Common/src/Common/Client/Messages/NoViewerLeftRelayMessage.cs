using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Server: (and sharer) tell viewer that no viewer has left the current room
    ///     Client: (viewer) read that message
    ///     (2 bytes) message type (x00 14)
    ///     (4 bytes) total message length
    /// </summary>
    public class NoViewerLeftRelayMessage : GenericMessage
    {
        public override MessageType Type
        {
            get
            {
                return MessageType.NoViewerLeft;
            }
        }
        public override byte[] GetRawMessage()
        {
            // A header-only message whose body is empty.
            int messageLength = 4 + 2; // 4 bytes for the message length, 2 for the message type
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.NoViewerLeft; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);
            
            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // No fields are read, so any frame of this type is accepted.
            return new NoViewerLeftRelayMessage();
        }
    }
}

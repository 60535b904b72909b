/*
 * Header-only 7-byte keep-alive message: byte 1 holds the type, bytes 2 to 5 the total size and
 * byte 6 the protocol.
 */
namespace Common.Client.Messages
{
    using System;

    public class UnattendedKeepAliveMessage : GenericMessage
    {
        public UnattendedKeepAliveMessage()
        {
        }

        public override MessageType Type
        {
            get { return MessageType.UnattendedKeepAlive; }
        }

        public override byte[] GetRawMessage()
        {
            var totalSize = 7;

            byte[] message = new byte[totalSize];

            message[1] = (byte)MessageType.UnattendedKeepAlive;
            Buffer.BlockCopy(BitConverter.GetBytes(totalSize), 0, message, 2, 4);
            message[6] = (byte)MessageProtocol.ConferenceProtocol;

            return message;
        }

        /// <summary>
        /// No payload is carried, so a new instance is returned without reading the bytes.
        /// </summary>
        public static GenericMessage GetMessage(byte[] message)
        {
            return new UnattendedKeepAliveMessage();
        }

        /// <summary>
        /// Reads the protocol byte written at offset 6.
        /// </summary>
        public static int ParseProtocolVersion(byte[] message)
        {
            return message[6];
        }
    }
}

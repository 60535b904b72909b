using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Client sharer: send length of username, length of roomid and name and room id
    ///     Server : give result of connection will positive position when the room id is new or already exists
    ///     (2 bytes) message type (x00 01)
    ///     (4 bytes) total message length
    ///     (1 byte) version of the desktop sharing protocol - previously empty ("sharing option")
    ///     (1 byte) is unattended (x01 = true)
    ///     (2 bytes) length of username
    ///     (2 bytes) length of room id
    ///     (x bytes) username
    ///     (x bytes) room id
    /// </summary>
    public class SharerConnectionMessage : GenericMessage
    {
        public string RoomId { get; private set; }
        public string Username { get; private set; }


        public bool IsUnattended { get; private set; }


        public SharerConnectionMessage(string roomId, string username, bool isUnattended)
        {
            RoomId = roomId;
            Username = username;
            IsUnattended = isUnattended;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.SharerConnection;
            }
        }

        public override byte[] GetRawMessage()
        {
            byte[] usernameBytes = System.Text.Encoding.UTF8.GetBytes(Username);
            byte[] roomIdBytes = System.Text.Encoding.UTF8.GetBytes(RoomId);

            // The second 6 covers version, unattended flag and the two 2-byte lengths. The
            // username starts at 12, before the room id.
            int messageLength = 6 + 6 + roomIdBytes.Length + usernameBytes.Length;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.SharerConnection; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            // Fixed protocol version 2. The receiver reads it with ParseProtocolVersion,
            // separately from GetMessage.
            buffer[6] = 2; // version of the desktop sharing protocol
            buffer[7] = (byte)(this.IsUnattended ? 1 : 0);
            // Big-endian 16-bit lengths, so each string must stay below 65536 UTF-8 bytes.
            buffer[8] = (byte)(usernameBytes.Length / 256);
            buffer[9] = (byte)(usernameBytes.Length % 256);
            buffer[10] = (byte)(roomIdBytes.Length / 256);
            buffer[11] = (byte)(roomIdBytes.Length % 256);
            Buffer.BlockCopy(usernameBytes, 0, buffer, 12, usernameBytes.Length);
            Buffer.BlockCopy(roomIdBytes, 0, buffer, 12 + usernameBytes.Length, roomIdBytes.Length);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            bool isUnattended = message[7] == 1;
            int usernameLength = message[8] * 256 + message[9];
            string username = System.Text.Encoding.UTF8.GetString(message, 12, usernameLength);

            int roomIdLength = message[10] * 256 + message[11];
            // The room id follows the username, so its offset depends on the username length.
            string roomId = System.Text.Encoding.UTF8.GetString(message, 12 + usernameLength, roomIdLength);

            return new SharerConnectionMessage(roomId, username, isUnattended);
        }

        /// <summary>
        /// Reads the version byte only, so it can be called before the full parse.
        /// </summary>
        public static int ParseProtocolVersion(byte[] message)
        {
            return message[6];
        }
    }
}

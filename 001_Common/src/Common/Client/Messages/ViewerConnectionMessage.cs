/*
 * Sends a viewer's request to join a room as one binary message and rebuilds it on receipt. The
 * 38-byte header holds the type at byte 1, the total size at bytes 2 to 5 and the protocol at byte
 * 6. Bytes 7 to 16 hold five 16-bit lengths, high byte first. Byte 17 holds the role, bytes 18 to
 * 21 the user ID and bytes 22 to 37 the session GUID. The room ID, username, computer name,
 * password and machine ID then follow as UTF-8 in that order. This order differs from the
 * constructor's parameter order, so GetRawMessage and GetMessage must keep the same sequence.
 */
namespace Common.Client.Messages
{
    using System;
    using System.Text;

    public class ViewerConnectionMessage : GenericMessage
    {

        /// <summary>
        /// Gets the room identifier associated with this message.
        /// </summary>
        public string RoomId { get; private set; }

        /// <summary>
        /// Gets the username associated with this message.
        /// </summary>
        public string Username { get; private set; }

        /// <summary>
        /// Gets the user's unique ID.
        /// </summary>
        public int UserId { get; private set; }

        /// <summary>
        /// Gets the machine's unique ID.
        /// </summary>
        public string MachineId { get; private set; }

        /// <summary>
        /// Gets the machine's computer name.
        /// </summary>
        public string ComputerName { get; private set; }

        /// <summary>
        /// Gets the session identifier associated with this message.
        /// </summary>
        public string WebSessionId { get; private set; }

        /// <summary>
        /// Gets the password to join the specified room.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Gets the role of the user.
        /// </summary>
        public byte Role { get; private set; }

        public ViewerConnectionMessage(string roomId, string username, int userId, string machineId, string computerName, string webSessionId, string password, byte role)
        {
            RoomId = roomId;
            Username = username;
            UserId = userId;
            MachineId = machineId;
            ComputerName = computerName;
            WebSessionId = webSessionId;
            Password = password;
            Role = role;
        }

        public override MessageType Type
        {
            get { return MessageType.ViewerConnection; }
        }

        public override byte[] GetRawMessage()
        {
            var roomIdBytes = System.Text.Encoding.UTF8.GetBytes(this.RoomId);
            var usernameBytes = System.Text.Encoding.UTF8.GetBytes(this.Username);
            var computerNameBytes = System.Text.Encoding.UTF8.GetBytes(this.ComputerName);
            var passwordBytes = System.Text.Encoding.UTF8.GetBytes(this.Password);
            var machineIDBytes = System.Text.Encoding.UTF8.GetBytes(this.MachineId);
            // Example: room "r1", username "bob", computer "PC", an empty password and machine ID
            // "m" give 38 + 2 + 3 + 2 + 0 + 1 = 46 bytes.
            var totalsize = 38 + roomIdBytes.Length + usernameBytes.Length + computerNameBytes.Length + passwordBytes.Length + machineIDBytes.Length;

            byte[] message = new byte[totalsize];

            message[1] = (byte)MessageType.ViewerConnection;
            Buffer.BlockCopy(BitConverter.GetBytes(totalsize), 0, message, 2, 4);
            message[6] = (byte)MessageProtocol.ConferenceProtocol;

            // Each length is stored as a high byte then a low byte, so a 300-byte field is written
            // as 1 and 44.
            message[7] = (byte)(roomIdBytes.Length / 256);
            message[8] = (byte)(roomIdBytes.Length % 256);

            message[9] = (byte)(usernameBytes.Length / 256);
            message[10] = (byte)(usernameBytes.Length % 256);

            message[11] = (byte)(computerNameBytes.Length / 256);
            message[12] = (byte)(computerNameBytes.Length % 256);

            message[13] = (byte)(passwordBytes.Length / 256);
            message[14] = (byte)(passwordBytes.Length % 256);

            message[15] = (byte)(machineIDBytes.Length / 256);
            message[16] = (byte)(machineIDBytes.Length % 256);

            // The role is sent as a single raw byte.
            message[17] = this.Role;

            var uidbytes = BitConverter.GetBytes(this.UserId);

            // An empty session ID is replaced by a new random GUID on every call, so repeated
            // calls send different bytes. A non-empty session ID must parse as a GUID, or the
            // constructor throws.
            var sessionId = string.IsNullOrEmpty(this.WebSessionId) ? Guid.NewGuid() : new Guid(this.WebSessionId);

            Buffer.BlockCopy(uidbytes, 0, message, 18, 4);
            Buffer.BlockCopy(sessionId.ToByteArray(), 0, message, 22, 16);

            Buffer.BlockCopy(roomIdBytes, 0, message, 38, roomIdBytes.Length);
            Buffer.BlockCopy(usernameBytes, 0, message, 38 + roomIdBytes.Length, usernameBytes.Length);
            Buffer.BlockCopy(computerNameBytes, 0, message, 38 + roomIdBytes.Length + usernameBytes.Length, computerNameBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, message, 38 + roomIdBytes.Length + usernameBytes.Length + computerNameBytes.Length, passwordBytes.Length);
            Buffer.BlockCopy(machineIDBytes, 0, message, 38 + roomIdBytes.Length + usernameBytes.Length + computerNameBytes.Length + passwordBytes.Length, machineIDBytes.Length);

            return message;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // The fixed fields sit at the same offsets in every message, ahead of the variable
            // strings.
            var uid = BitConverter.ToInt32(message, 18);
            var uuidbytes = new byte[16];
            Buffer.BlockCopy(message, 22, uuidbytes, 0, 16);
            var webSessionUid = new Guid(uuidbytes);

            // Each string starts where the previous ones end. In the 46-byte example, the username
            // is read at 40, the computer name at 43, the empty password at 45 and the machine ID
            // at 45.
            var ridsize = (message[7] * 256) + message[8];
            var roomId = System.Text.Encoding.UTF8.GetString(message, 38, ridsize);

            var usize = (message[9] * 256) + message[10];
            var username = System.Text.Encoding.UTF8.GetString(message, 38 + ridsize, usize);

            var csize = (message[11] * 256) + message[12];
            var computernameString = System.Text.Encoding.UTF8.GetString(message, 38 + ridsize + usize, csize);

            var psize = (message[13] * 256) + message[14];
            var password = System.Text.Encoding.UTF8.GetString(message, 38 + ridsize + usize + csize, psize);

            var msize = (message[15] * 256) + message[16];
            var machineId = System.Text.Encoding.UTF8.GetString(message, 38 + ridsize + usize + csize + psize, msize);

            var role = message[17];

            // The session ID comes back as GUID text, even when the sender had none and a random
            // GUID was sent in its place.
            return new ViewerConnectionMessage(roomId.ToString(), username, uid, machineId, computernameString, webSessionUid.ToString(), password, role);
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

/*
 * Encodes and decodes a request, or its answer, to restart a sharer with administrator rights.
 * After the six-byte header come the request flag at 6, the status at 7, and the username and
 * password byte lengths as high-byte-first pairs at 8-9 and 10-11. The 16-byte sender id follows
 * at 12, then the UTF-8 username from 28 with the password right after it. GetStatusText turns a
 * failure status into translated text.
 */
using System;
using Common.Client;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Viewer->Relay: Disconnect personal (non admin) sharer and ask to run it as an administrator
    ///     Relay->Viewer: Return result of the rerunning (ok, incorrect credentials, etc.)
    ///     (2 bytes) message type (x00 1B)
    ///     (4 bytes) total message length
    ///     (1 byte) Is request (sharer credentials are missing,
    ///     response otherwise)
    ///     (1 byte) Status
    ///     (2 bytes) Admin username length
    ///     (2 bytes) Admin password length
    ///     (16 bytes) Sender id
    ///     (x bytes) Admin username
    ///     (x bytes) Admin password
    /// </summary>
    public class RerunAsAdminMessage : GenericMessage
    {
        public bool IsRequest
        { get; set; }

        public string AdminUsername
        { get; set; }

        public string AdminPassword
        { get; set; }

        public Guid SenderId { get; set; } = Guid.Empty;

        public Statuses Status { get; set; } = Statuses.Pending;


        /// <summary>
        /// Leaves SenderId as Guid.Empty, Status as Pending, IsRequest false and both strings null.
        /// Set the strings before calling GetRawMessage, since UTF8.GetBytes rejects null.
        /// </summary>
        public RerunAsAdminMessage()
        { }

        public RerunAsAdminMessage(string adminUsername, string adminPassword, Guid senderId, bool isRequest,
            Statuses status)
        {
            this.AdminUsername = adminUsername;
            this.AdminPassword = adminPassword;
            this.SenderId = senderId;
            this.IsRequest = isRequest;
            this.Status = status;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.RerunAsAdmin;
            }
        }

        public override byte[] GetRawMessage()
        {
            var usernameBytes = System.Text.Encoding.UTF8.GetBytes(AdminUsername);
            var passwordBytes = System.Text.Encoding.UTF8.GetBytes(AdminPassword);
            var senderBytes = SenderId.ToByteArray();

            // Example: a 5-byte username and an 8-byte password give 6 + 1 + 1 + 2 + 2 + 16 + 5 +
            // 8 = 41 bytes.
            int messageLength = GenericMessage.CommonHeaderLength
                                + 1 // isrequest
                                + 1 // status
                                + 2 // UsernameLength
                                + 2 // PasswordLength
                                + senderBytes.Length
                                + usernameBytes.Length
                                + passwordBytes.Length;

            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.RerunAsAdmin; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            buffer[6] = (byte)(IsRequest ? 1 : 0);
            buffer[7] = (byte)Status;

            buffer[8] = (byte)(usernameBytes.Length / 256);
            buffer[9] = (byte)(usernameBytes.Length % 256);

            buffer[10] = (byte)(passwordBytes.Length / 256);
            buffer[11] = (byte)(passwordBytes.Length % 256);

            // Guid.ToByteArray yields 16 bytes, filling offsets 12 to 27, which is why the
            // username starts at the fixed offset 28.
            Buffer.BlockCopy(senderBytes, 0, buffer, 12, 16); // Sender Id

            // Copy username and password
            Buffer.BlockCopy(usernameBytes, 0, buffer, 28, usernameBytes.Length);
            // No separator is written, so the receiver tells the two strings apart only by the
            // lengths at 8 to 11.
            Buffer.BlockCopy(passwordBytes, 0, buffer, 28 + usernameBytes.Length, passwordBytes.Length);

            return buffer;
        }

        /// <summary>
        /// Each length is rebuilt high byte first, so 0x01 0x02 means 258. The status byte is cast
        /// without a range check. Lengths that reach past the buffer make GetString throw
        /// ArgumentException.
        /// </summary>
        public static GenericMessage GetMessage(byte[] message)
        {
            bool isRequest = message[6] == 1;
            var status = (Statuses)message[7];

            int usernameLength = message[8] * 256 + message[9];
            string adminUsername = System.Text.Encoding.UTF8.GetString(message, 28, usernameLength);

            int passwordLength = message[10] * 256 + message[11];
            string adminPassword = System.Text.Encoding.UTF8.GetString(message, 28 + usernameLength, passwordLength);

            var senderBytes = new byte[16];
            Buffer.BlockCopy(message, 12, senderBytes, 0, 16);
            Guid senderGuid = new Guid(senderBytes);

            return new RerunAsAdminMessage(adminUsername, adminPassword, senderGuid, isRequest, status);
        }

        /// <summary>
        /// Values start at 1, so a zero status byte matches no member.
        /// </summary>
        public enum Statuses : byte
        {
            Pending = 1, // Waiting for a status (e.g., validation, sharer reconnection, ...)
            Success = 2,
            InvalidCredentials = 3,
            SharerIsNotConnected = 4,
            UserIsNotAnAdmin = 5
        }

        /// <summary>
        /// Only the three failure statuses produce text. Pending, Success and any other value give
        /// an empty string.
        /// </summary>
        public string GetStatusText()
        {
            var strStatus = "";

            switch (Status)
            {
                case Statuses.InvalidCredentials:
                    strStatus = Lang.Translate("V3", "InvalidAdminCredentials");
                    break;
                case Statuses.SharerIsNotConnected:
                    strStatus = Lang.Translate("V3", "SharerIsNotConnected");
                    break;
                case Statuses.UserIsNotAnAdmin:
                    strStatus = Lang.Translate("V3", "UserIsNotAnAdmin");
                    break;
            }

            return strStatus;
        }
    }
}

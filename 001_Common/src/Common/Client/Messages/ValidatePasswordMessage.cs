/*
 * Carries a viewer's password check and its answer in one binary shape, told apart by a flag. Byte
 * 1 holds the type, bytes 2 to 5 the total size, byte 6 whether it is an answer and byte 7 whether
 * the password was valid. Bytes 8 and 9 hold the password length, high byte first. Bytes 10 to 25
 * hold the GUID, and the UTF-8 password starts at byte 26.
 */
namespace Common.Client.Messages
{
    using System;

    public class ValidatePasswordMessage : GenericMessage
    {
        /// <summary>
        /// Tell if received message is the result of validation request.
        /// </summary>
        public bool isValidationAnswer { get; set; }

        /// <summary>
        /// If it is a validation answer, tell if password was valid.
        /// </summary>
        public bool IsValidPassword { get; set; }

        /// <summary>
        /// Guid to identify password
        /// </summary>
        public Guid UniqueId { get; private set; }

        /// <summary>
        /// Viewer's Password to connect an unattended ordinateur
        /// </summary>
        public string ViewerGivenPassword { get; private set; }

        /// <summary>
        /// The first flag marks the message as an answer. Both flags have public setters, so they
        /// can be changed after construction.
        /// </summary>
        public ValidatePasswordMessage(bool validatePasswordMessageType, bool isValidPassword, Guid uniqueId, string viewerGivenPassword)
        {
            this.isValidationAnswer = validatePasswordMessageType;
            this.IsValidPassword = isValidPassword;
            this.UniqueId = uniqueId;
            this.ViewerGivenPassword = viewerGivenPassword;
        }

        public override MessageType Type
        {
            get { return MessageType.ValidatePassword; }
        }

        public override byte[] GetRawMessage()
        {
            var passwordByte = System.Text.Encoding.UTF8.GetBytes(ViewerGivenPassword);
            // Example: the password "abc" gives 26 + 3 = 29 bytes, with bytes 8 and 9 set to 0 and
            // 3.
            var totalsize = 26 + passwordByte.Length;

            byte[] message = new byte[totalsize];

            message[1] = (byte)MessageType.ValidatePassword;
            Buffer.BlockCopy(BitConverter.GetBytes(totalsize), 0, message, 2, 4);

            message[6] = isValidationAnswer ? (byte)1 : (byte)0;
            message[7] = IsValidPassword ? (byte)1 : (byte)0;
            message[8] = (byte)(passwordByte.Length / 256);
            message[9] = (byte)(passwordByte.Length % 256);

            Buffer.BlockCopy(UniqueId.ToByteArray(), 0, message, 10, 16);
            Buffer.BlockCopy(passwordByte, 0, message, 26, passwordByte.Length);

            return message;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // Only the byte value 1 reads as true; any other value gives false.
            var isValidationAnswer = (message[6] == 1);
            var isValidPassword = (message[7] == 1);
            var uuidbytes = new byte[16];

            Buffer.BlockCopy(message, 10, uuidbytes, 0, 16);

            var uniqueId = new Guid(uuidbytes);
            var psize = (message[8] * 256) + message[9];
            var viewerGivenPassword = System.Text.Encoding.UTF8.GetString(message, 26, psize);

            return new ValidatePasswordMessage(isValidationAnswer, isValidPassword, uniqueId, viewerGivenPassword);
        }
    }
}

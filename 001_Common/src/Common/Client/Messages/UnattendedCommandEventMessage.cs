/*
 * Carries a command or its output for an unattended computer, converting between the JSON post and
 * a binary frame. The frame has a 35-byte header: byte 1 holds the type, bytes 2 to 5 the total
 * size from BitConverter, byte 6 the protocol and byte 8 the text type. Bytes 9 to 14 hold three
 * 16-bit lengths written high byte first, bytes 15 to 18 the output ID and bytes 19 to 34 the
 * unattended GUID. The client ID, text and working directory follow as UTF-8. GetRawMessage writes
 * this layout and GetMessage reads it back, so the offsets in both must change together.
 */
namespace Common.Client.Messages
{
    using System;
    using System.Text;

    public class UnattendedCommandEventMessage : GenericMessage
    {
        /// <summary>
        /// Gets id for unattended computer
        /// </summary>
        public string UnattendedId { get; private set; }

        /// <summary>
        /// ID that identify the client who enter a command,
        /// </summary>
        public string ClientId { get; private set; }

        public TextType TextType { get; private set; }
        public string Text { get; private set; }

        public string WorkingDirectory { get; private set; }

        /// <summary>
        /// Id of the output associated with the command.
        ///
        /// In case of a start process without output reception, OutputId equals 0.
        /// </summary>
        public uint OutputId { get; private set; }

        public UnattendedCommandEventMessage(string unattendedId, string clientId, TextType textType, string text, string workingDirectory = "", uint outputId = 0u)
        {
            this.UnattendedId = unattendedId;
            this.ClientId = clientId;
            this.TextType = textType;
            this.Text = text;
            this.WorkingDirectory = workingDirectory;
            this.OutputId = outputId;
        }

        /// <summary>
        /// Builds from a posted JSON event, so Message must be set. A missing working directory
        /// becomes empty, which gives GetRawMessage a string to encode.
        /// </summary>
        public UnattendedCommandEventMessage(ComputerEventPostMessage computerEventPostMessage)
        {
            this.UnattendedId = computerEventPostMessage.ComputerGuid;
            this.ClientId = computerEventPostMessage.ClientId;
            this.TextType = computerEventPostMessage.Message.Type;
            this.Text = computerEventPostMessage.Message.Text;
            this.WorkingDirectory = computerEventPostMessage.Message.WorkingDirectory ?? string.Empty;
            this.OutputId = computerEventPostMessage.Message.OutputId;
        }

        public override MessageType Type
        {
            get { return MessageType.UnattendedCommandEvent; }
        }

        public override byte[] GetRawMessage()
        {
            var clientIdByte = System.Text.Encoding.UTF8.GetBytes(this.ClientId);
            var textByte = System.Text.Encoding.UTF8.GetBytes(this.Text);
            var workingDirectoryByte = System.Text.Encoding.UTF8.GetBytes(this.WorkingDirectory);
            // Example: client ID "ab", text "ls" and no working directory give 35 + 2 + 2 + 0 = 39
            // bytes.
            var totalSize = 35 + clientIdByte.Length + textByte.Length + workingDirectoryByte.Length;

            byte[] message = new byte[totalSize];

            message[1] = (byte)MessageType.UnattendedCommandEvent;
            Buffer.BlockCopy(BitConverter.GetBytes(totalSize), 0, message, 2, 4);
            message[6] = (byte)MessageProtocol.ConferenceProtocol;

            message[8] = (byte)this.TextType;
            // Each length is split into a high byte and a low byte; a length of 300 is written as
            // 1 and 44.
            message[9] = (byte)(clientIdByte.Length / 256);
            message[10] = (byte)(clientIdByte.Length % 256);
            message[11] = (byte)(textByte.Length / 256);
            message[12] = (byte)(textByte.Length % 256);
            message[13] = (byte)(workingDirectoryByte.Length / 256);
            message[14] = (byte)(workingDirectoryByte.Length % 256);
            Buffer.BlockCopy(BitConverter.GetBytes(this.OutputId), 0, message, 15, 4);

            // An empty UnattendedId is sent as Guid.Empty; any other value must parse as a GUID,
            // or the Guid constructor throws.
            Buffer.BlockCopy((this.UnattendedId.Equals(string.Empty) ? Guid.Empty : new Guid(this.UnattendedId)).ToByteArray(), 0, message, 19, 16);
            Buffer.BlockCopy(clientIdByte, 0, message, 35, clientIdByte.Length);
            Buffer.BlockCopy(textByte, 0, message, 35 + clientIdByte.Length, textByte.Length);

            if (workingDirectoryByte.Length > 0)
            {
                Buffer.BlockCopy(workingDirectoryByte, 0, message, 35 + clientIdByte.Length + textByte.Length, workingDirectoryByte.Length);
            }

            return message;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            byte[] uuidBytes = new byte[16];
            Buffer.BlockCopy(message, 19, uuidBytes, 0, 16);
            Guid uid = new Guid(uuidBytes);

            var textType = (TextType)message[8];
            uint outputId = BitConverter.ToUInt32(message, 15);

            var clientSize = (message[9] * 256) + message[10];
            var clientIdString = clientSize > 0 ? System.Text.Encoding.UTF8.GetString(message, 35, clientSize) : string.Empty;

            // The text's own 16-bit length wraps for long output, so it is what the total length
            // leaves beside the header, the client ID and the working directory.
            var textSize = ParseMessageLength(message) - 35 - clientSize - ((message[13] * 256) + message[14]);
            var textString = textSize > 0 ? System.Text.Encoding.UTF8.GetString(message, 35 + clientSize, textSize) : string.Empty;

            var workingDirectorySize = (message[13] * 256) + message[14];
            // The working directory starts after the text, so it depends on textSize taken from
            // the total length. In the 39-byte example, textSize is 39 - 35 - 2 - 0 = 2.
            var workingDirectoryString = workingDirectorySize > 0 ? System.Text.Encoding.UTF8.GetString(message, 35 + clientSize + textSize, workingDirectorySize) : string.Empty;

            // The ID comes back as GUID text, so an empty UnattendedId returns as the text of
            // Guid.Empty rather than as an empty string.
            return new UnattendedCommandEventMessage(uid.ToString(), clientIdString, textType, textString, workingDirectoryString, outputId);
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

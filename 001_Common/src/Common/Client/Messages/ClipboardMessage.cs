/*
 * Carries clipboard text from one side to the other as UTF-8 behind an 8-byte header whose last
 * two bytes give the content length, and rebuilds the string from those bytes on receipt.
 */
using System.Text;

namespace Common.Client.Messages
{
    public class ClipboardMessage : GenericMessage
    {
        public string Content { get; private set; }

        public ClipboardMessage(string content)
        {
            Content = content;
        }

        public override MessageType Type
        {
            get { return MessageType.ClipboardChanged; }
        }

        /// <summary>
        /// Message type : Clipboard
        /// {
        /// [2bytes] Message type
        /// [4bytes] MessageLength
        /// [2bytes] Content length
        /// [nbytes] Content
        /// }
        /// </summary>
        public override byte[] GetRawMessage()
        {
            var contentArray = Encoding.UTF8.GetBytes(Content);

            var headerLength = 8 + contentArray.Length;
            var data = new byte[headerLength];

            data[1] = (byte)MessageType.ClipboardChanged;
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(headerLength), 0, data, 2, 4);

            // The content length is written high byte first and covers 0 to 65535; 300 bytes of
            // text give 1 and 44 here and a message of 308 bytes.
            data[6] = (byte)(contentArray.Length / 256);
            data[7] = (byte)(contentArray.Length % 256);

            System.Buffer.BlockCopy(contentArray, 0, data, 8, contentArray.Length);

            return data;
        }
        public static GenericMessage GetMessage(byte[] message)
        {
            // Decoding starts at offset 8, right after the header.
            var contentLength = message[6] * 256 + message[7];

            return new ClipboardMessage(Encoding.UTF8.GetString(message, 8, contentLength));
        }
    }
}

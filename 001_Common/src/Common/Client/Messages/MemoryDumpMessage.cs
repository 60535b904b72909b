/*
 * Carries a non-blank API key as UTF-8 after the six-byte header, with its byte length at offsets
 * 6 and 7, high byte first. GetMessage passes the decoded key to the constructor, so an empty or
 * blank key on the wire throws ArgumentException, which TryParse turns into false.
 */
using System;

namespace Common.Client.Messages
{
    public class MemoryDumpMessage : GenericMessage
    {
        public string ApiKey { get; private set; }


        public MemoryDumpMessage(string apiKey)
        {
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                throw new ArgumentException("apiKey");
            }
            
            ApiKey = apiKey;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.MemoryDump;
            }
        }

        public override byte[] GetRawMessage()
        {
            byte[] apiKeyBytes = System.Text.Encoding.UTF8.GetBytes(ApiKey);

            int messageLength = 8 + apiKeyBytes.Length;
            byte[] buffer = new byte[messageLength];

            buffer[1] = (byte)MessageType.MemoryDump; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            // A key of 300 bytes is written as 1 and 44. Lengths above 65535 bytes wrap, because
            // only two bytes hold them.
            buffer[6] = (byte)(apiKeyBytes.Length / 256);
            buffer[7] = (byte)(apiKeyBytes.Length % 256);

            Buffer.BlockCopy(apiKeyBytes, 0, buffer, 8, apiKeyBytes.Length);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            int apiKeyLength = message[6] * 256 + message[7];

            return new MemoryDumpMessage(System.Text.Encoding.UTF8.GetString(message, 8, apiKeyLength));
        }
    }
}

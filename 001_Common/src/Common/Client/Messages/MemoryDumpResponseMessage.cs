using System;

namespace Common.Client.Messages
{
    /// <summary>
    /// Carries the dump text. An empty dump is rejected both when sending and when receiving.
    /// </summary>
    public class MemoryDumpResponseMessage : GenericMessage
    {
        public string Dump { get; private set; }


        public MemoryDumpResponseMessage(string dump)
        {
            if (string.IsNullOrWhiteSpace(dump))
            {
                throw new ArgumentException("dump");
            }

            Dump = dump;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.MemoryDumpResponse;
            }
        }

        public override byte[] GetRawMessage()
        {
            byte[] dumpBytes = System.Text.Encoding.UTF8.GetBytes(Dump);

            // Header 6 plus a 2-byte big-endian length, with the text starting at 8.
            int messageLength = 8 + dumpBytes.Length;
            byte[] buffer = new byte[messageLength];

            buffer[1] = (byte)Type; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            // The length field holds only 16 bits, so a dump over 65535 UTF-8 bytes gets a wrapped
            // length; the receiver takes the dump's length from the total length instead.
            buffer[6] = (byte)(dumpBytes.Length / 256);
            buffer[7] = (byte)(dumpBytes.Length % 256);

            Buffer.BlockCopy(dumpBytes, 0, buffer, 8, dumpBytes.Length);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            int dumpLength = ParseMessageLength(message) - 8;

            return new MemoryDumpResponseMessage(System.Text.Encoding.UTF8.GetString(message, 8, dumpLength));
        }
    }
}

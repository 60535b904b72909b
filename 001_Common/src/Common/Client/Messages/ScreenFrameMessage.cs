using System;
using System.Net.Security;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Server: read screenshot and sent it to viewer clients
    ///     Client: read screenshot and show it
    ///     (2 bytes) message type (x00 03)
    ///     (4 bytes) total message length
    ///     (8 bytes) screenshot date of capture
    ///     (x bytes) screenshot in jpg format
    /// </summary>
    public class ScreenFrameMessage : GenericMessage
    {
        /// <summary>
        /// FrameLength gives how many bytes of Data are sent. Data must hold at least that many
        /// bytes.
        /// </summary>
        public int FrameLength { get; private set; }
        public DateTime SentTime { get; private set; }
        public byte[] Data { get; private set; }


        public ScreenFrameMessage(int length, DateTime sentTime, byte[] data)
        {
            FrameLength = length;
            SentTime = sentTime;
            Data = data;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.ScreenFrame;
            }
        }
        public override byte[] GetRawMessage()
        {
            // Sends the DateTime ticks as a little-endian Int64, which drops the DateTimeKind.
            byte[] sentTimeBytes = BitConverter.GetBytes(SentTime.Ticks);

            // Header 6 plus 8 bytes of ticks, then the JPEG bytes starting at 14.
            int messageLength = 6 + 8 + FrameLength;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.ScreenFrame; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);
            Buffer.BlockCopy(sentTimeBytes, 0, buffer, 6, 8);
            Buffer.BlockCopy(Data, 0, buffer, 14, FrameLength);

            return buffer;
        }

        public static int GetFrameLength(byte[] message)
        {
            // For example, a declared length of 1014 leaves a 1000-byte image. A declared length
            // below 14 gives a negative value, and the allocation in GetMessage then throws
            // OverflowException.
            return BitConverter.ToInt32(message, 2) - 8 - GenericMessage.CommonHeaderLength; // length of the screenshot without its extra overhead
        }

        /// <summary>
        /// sslStream and bytesRead are not used, because the whole frame is already buffered by
        /// Read.
        /// </summary>
        public static GenericMessage GetMessage(byte[] message, SslStream sslStream, int bytesRead)
        {
            int frameLength = GetFrameLength(message);
            byte[] data = new byte[frameLength];
            Buffer.BlockCopy(message, 14, data, 0, frameLength);

            Int64 sentTimeMs = BitConverter.ToInt64(message, 6);
            // Ticks outside the DateTime range throw ArgumentOutOfRangeException, which TryParse
            // reports as malformed.
            DateTime sentTime = new DateTime(sentTimeMs);

            return new ScreenFrameMessage(frameLength, sentTime, data);
        }
    }
}

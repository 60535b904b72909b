/*
 * Sends a chosen video quality as an 8-byte message: the type at byte 1, the total size at bytes 2
 * to 5 and the quality as a 16-bit value at bytes 6 and 7.
 */
namespace Common.Client.Messages
{
    using System;

    public class VideoQualityMessage : GenericMessage
    {
        /// <summary>
        /// Backed by Int16 so that the negative Uninitialized value fits in the two bytes sent.
        /// </summary>
        public enum VideoQuality : Int16
        {
            Uninitialized = -1,
            Automatic = 0,
            VeryLow = 15,
            Low = 30,
            Medium = 50,
            High = 75,
            VeryHigh = 100
        }

        public VideoQuality Quality { get; private set; }

        public VideoQualityMessage(VideoQuality quality)
        {
            Quality = quality;
        }

        public override MessageType Type
        {
            get { return MessageType.VideoQuality; }
        }

        public override byte[] GetRawMessage()
        {
            var totalSize = 8;

            byte[] message = new byte[totalSize];

            message[1] = (byte)MessageType.VideoQuality;
            Buffer.BlockCopy(BitConverter.GetBytes(totalSize), 0, message, 2, 4);
            Buffer.BlockCopy(BitConverter.GetBytes((Int16)this.Quality), 0, message, 6, 2);

            return message;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // Any 16-bit value is cast back, including values that match no named member.
            var quality = (VideoQuality)BitConverter.ToInt16(message, 6);
            return new VideoQualityMessage(quality);
        }
    }
}

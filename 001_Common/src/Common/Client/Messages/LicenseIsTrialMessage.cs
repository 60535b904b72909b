using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Server: say whether the license is a trial or not
    ///     Client: read whether the license is a trial or not
    ///     (2 bytes) message type (x00 18): "LicenseIsTrialMessage"
    ///     (4 bytes) total message length
    ///     (4 bytes) number of days remaining
    /// </summary>
    public class LicenseIsTrialMessage : GenericMessage
    {
        public int TrialDaysLeft { get; private set; }


        public LicenseIsTrialMessage(int trialDaysLeft)
        {
            this.TrialDaysLeft = trialDaysLeft;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.LicenseIsTrial;
            }
        }
        public override byte[] GetRawMessage()
        {
            // Header 6 plus 4 bytes of day count, making 10.
            int messageLength = 4 + 4 + 2;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.LicenseIsTrial; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);
            // Little-endian Int32, read back with BitConverter.ToInt32 at the same offset.
            Buffer.BlockCopy(BitConverter.GetBytes(this.TrialDaysLeft), 0, buffer, 6, 4);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            int trialDaysLeft = BitConverter.ToInt32(message, 6);

            return new LicenseIsTrialMessage(trialDaysLeft);
        }
    }
}

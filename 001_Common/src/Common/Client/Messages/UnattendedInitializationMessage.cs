/*
 * Sends a computer's name and unattended ID as one binary message and rebuilds the message on
 * receipt. The 12-byte header holds the type at byte 1, the total size at bytes 2 to 5 and the
 * protocol at byte 6. The name length sits at bytes 8 and 9 and the ID length at bytes 10 and 11,
 * each written high byte first. The name comes next, then the ID, both as UTF-8 text.
 */
namespace Common.Client.Messages
{
    using System;

    public class UnattendedInitializationMessage : GenericMessage
    {
        /// <summary>
        /// Guid to identify computer
        /// </summary>
        public string UnattendedId { get; private set; }

        /// <summary>
        /// Computer name to identify computer
        /// </summary>
        public string ComputerName { get; private set; }

        public UnattendedInitializationMessage(string unattendedId, string computerName)
        {
            this.UnattendedId = unattendedId;
            this.ComputerName = computerName;
        }

        public override MessageType Type
        {
            get { return MessageType.UnattendedInitialization; }
        }

        public override byte[] GetRawMessage()
        {
            var hostnamebytes = System.Text.Encoding.UTF8.GetBytes(this.ComputerName);
            var guidbytes = System.Text.Encoding.UTF8.GetBytes(this.UnattendedId);
            // Example: the name "PC1" and a 36-character ID give 12 + 3 + 36 = 51 bytes, and the
            // ID then starts at offset 15.
            var totalSize = 12 + hostnamebytes.Length + guidbytes.Length;
            byte[] message = new byte[totalSize];

            message[1] = (byte)MessageType.UnattendedInitialization;
            Buffer.BlockCopy(BitConverter.GetBytes(totalSize), 0, message, 2, 4);
            message[6] = (byte)MessageProtocol.ConferenceProtocol;

            message[8] = (byte)(hostnamebytes.Length / 256);
            message[9] = (byte)(hostnamebytes.Length % 256);

            message[10] = (byte)(guidbytes.Length / 256);
            message[11] = (byte)(guidbytes.Length % 256);

            Buffer.BlockCopy(hostnamebytes, 0, message, 12, hostnamebytes.Length);
            Buffer.BlockCopy(guidbytes, 0, message, 12 + hostnamebytes.Length, guidbytes.Length);

            return message;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            var hsize = (message[8] * 256) + message[9];
            var hostname = System.Text.Encoding.UTF8.GetString(message, 12, hsize);
            var gsize = (message[10] * 256) + message[11];
            // The ID follows the name in the bytes, but the constructor takes the ID first, which
            // is why this call swaps the order.
            return new UnattendedInitializationMessage(System.Text.Encoding.UTF8.GetString(message, 12 + hsize, gsize), hostname);
        }

        public static int ParseProtocolVersion(byte[] message)
        {
            return message[6];
        }
    }
}

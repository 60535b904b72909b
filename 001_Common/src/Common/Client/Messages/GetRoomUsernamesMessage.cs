using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Client: get the list of users in the current room (viewer only)
    ///     Server: answer with the list of users in the room (sharer and viewer)
    ///     (2 bytes) message type (x00 0B)
    ///     (4 bytes) total message length
    ///     (1 byte) reason
    ///     (2 bytes) length of list usernames with delimiter
    ///     (x bytes) '|' delimited list of all usernames
    /// </summary>
    public class GetRoomUsernamesMessage : GenericMessage
    {
        /// <summary>
        /// The same character splits on receive, so a username containing '|' comes back as two
        /// entries.
        /// </summary>
        private static readonly char Delimiter = '|';

        public GetRoomUsernamesReason Reason { get; private set; }
        public List<string> RoomUsernames { get; private set; }


        /// <summary>
        /// A null list is allowed and is sent as a single zero byte.
        /// </summary>
        public GetRoomUsernamesMessage(GetRoomUsernamesReason reason, List<string> roomUsernames = null)
        {
            Reason = reason;
            RoomUsernames = roomUsernames;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.GetRoomUsernames;
            }
        }

        public override byte[] GetRawMessage()
        {
            // With no list, one zero byte is sent, so the receiver reads a one-element list
            // holding "\0", not an empty list.
            byte[] roomUsernamesBytes = new byte [1]; // default value

            if (RoomUsernames != null)
            {
                roomUsernamesBytes = Encoding.UTF8.GetBytes(String.Join("" + Delimiter, RoomUsernames));
            }

            // Header 6, reason 1, then 2 bytes of big-endian list length.
            int messageLength = 6 + 3 + roomUsernamesBytes.Length;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.GetRoomUsernames; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            buffer[6] = (byte)Reason;
            // Big-endian 16-bit length, so the joined names must fit in 65535 bytes. A longer list
            // gets a truncated length.
            buffer[7] = (byte)(roomUsernamesBytes.Length / 256);
            buffer[8] = (byte)(roomUsernamesBytes.Length % 256);

            Buffer.BlockCopy(roomUsernamesBytes, 0, buffer, 9, roomUsernamesBytes.Length);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // Parsing needs at least 9 bytes. A shorter buffer throws IndexOutOfRangeException,
            // which TryParse reports as malformed.
            GetRoomUsernamesReason reason = (GetRoomUsernamesReason)message[6];

            int roomUsernamesListLength = message[7] * 256 + message[8];
            List<string> roomUsernames = Encoding.UTF8.GetString(message, 9, roomUsernamesListLength).Split(Delimiter).ToList();

            return new GetRoomUsernamesMessage(reason, roomUsernames);
        }
    }
}

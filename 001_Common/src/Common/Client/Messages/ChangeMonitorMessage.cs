/*
 * Models a bare request to change the monitor being shown. It carries no payload, so it serializes
 * to a 6-byte header (type in byte 1, total length in bytes 2–5), and GetMessage ignores the bytes
 * it is given.
 */
using System;

namespace Common.Client.Messages
{
    public class ChangeMonitorMessage : GenericMessage
    {
        /// <summary>
        /// Message type : ChangeMonitor
        /// {
        /// [2bytes] Message type
        /// [4bytes] MessageLength
        /// }
        /// </summary>
        public ChangeMonitorMessage()
        {
        }
        public override MessageType Type
        {
            get { return MessageType.ChangeMonitor; }
        }
        public override byte[] GetRawMessage()
        {
            var headerLength = 6;
            var data = new byte[headerLength];

            data[1] = (byte)MessageType.ChangeMonitor;
            Buffer.BlockCopy(BitConverter.GetBytes(headerLength), 0, data, 2, 4);

            return data;
        }
        public static GenericMessage GetMessage(byte[] message)
        {
            return new ChangeMonitorMessage();
        }
    }
}

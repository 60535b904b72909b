using System;
using System.Diagnostics.CodeAnalysis;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Server: share mouse pointer where it is on the shared screen
    ///     Client: move mouse pointer where it should be on the viewer panel
    ///     (2 bytes) message type (x00 0D)
    ///     (4 bytes) total message length
    ///     (1 byte) mouse position (see CursorType)
    ///     (4 bytes) float pourcentageWidth
    ///     (4 bytes) float pourcentageHeight
    /// </summary>
    public class SharerMouseMessage : GenericMessage
    {
        /// <summary>
        /// These are public mutable fields, unlike the other messages, so callers may change them
        /// after construction.
        /// </summary>
        public CursorType CursorType;
        public float PourcentageWidth;
        public float PourcentageHeight;

        public override MessageType Type
        {
            get
            {
                return MessageType.SharerMouse;
            }
        }

        public SharerMouseMessage(CursorType cursorType, float pourcentageWidth, float pourcentageHeight)
        {
            this.CursorType = cursorType;
            PourcentageWidth = pourcentageWidth;
            PourcentageHeight = pourcentageHeight;
        }

        public override byte[] GetRawMessage()
        {
            // The frame is 16 bytes, but only 15 are written. The last byte stays zero and the
            // receiver ignores it.
            int messageLength = 6 + 10;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.SharerMouse; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            buffer[6] = (byte) CursorType;
            byte[] pourcentageWidthBytes = BitConverter.GetBytes(PourcentageWidth);
            byte[] pourcentageHeightBytes = BitConverter.GetBytes(PourcentageHeight);
            // Native byte order floats, matching BitConverter.ToSingle on the receiving side.
            Buffer.BlockCopy(pourcentageWidthBytes, 0, buffer, 7, 4); // SharerMouseX
            Buffer.BlockCopy(pourcentageHeightBytes, 0, buffer, 11, 4); // SharerMouseY

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            var cursorType = (CursorType) message[6];
            float pourcentageWidth = BitConverter.ToSingle(message, 7);
            float pourcentageHeight = BitConverter.ToSingle(message, 11);

            return new SharerMouseMessage(cursorType, pourcentageWidth, pourcentageHeight);
        }
    }
}

using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Client: send mouse coordinates and which clicks have been pressed
    ///     Server: move mouse and (double) click
    ///     (2 bytes) message type (x00 0F)
    ///     (4 bytes) total message length
    ///     (1 byte) mouse action (x00: none, x01: click down, x02: click up, x03: mouse wheel turned up, x04: mouse wheel turned down)
    ///     (4 bytes) float position x in percentage
    ///     (4 bytes) float position y in percentage
    /// </summary>
    public class MouseInputMessage : GenericMessage
    {
        public byte Action { get; private set; }
        public float ViewerPourcentageWidth { get; private set; }
        public float ViewerPourcentageHeight { get; private set; }


        /// <summary>
        /// Width and height are the pointer position as a percentage of the viewer area. No range
        /// is enforced.
        /// </summary>
        public MouseInputMessage(byte action, float viewerPourcentageWidth, float viewerPourcentageHeight)
        {
            this.Action = action;
            this.ViewerPourcentageHeight = viewerPourcentageHeight;
            ViewerPourcentageWidth = viewerPourcentageWidth;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.MouseInput;
            }
        }

        public override byte[] GetRawMessage()
        {
            // Header 6, action 1, then two 4-byte floats.
            int messageLength = 6 + 9;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.MouseInput; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            buffer[6] = Action;

            // Floats are in the machine's native byte order from BitConverter and are read back
            // the same way.
            Buffer.BlockCopy(BitConverter.GetBytes(this.ViewerPourcentageWidth), 0, buffer, 7, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.ViewerPourcentageHeight), 0, buffer, 11, 4);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            byte action = message[6];
            float viewerPourcentageWitdth = BitConverter.ToSingle(message, 7);
            float viewerPourcentageHeight = BitConverter.ToSingle(message, 11);

            return new MouseInputMessage(action, viewerPourcentageWitdth, viewerPourcentageHeight); ;
        }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using log4net;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Client: send keyboard event when typing in the browser
    ///     Server: make the host type what has been typed
    ///     (2 bytes) message type (x00 10)
    ///     (4 bytes) total message length
    ///     (1 byte) shift key boolean (x01 = true)
    ///     (1 byte) control key boolean (x01 = true)
    ///     (1 byte) alt key boolean (x01 = true)
    ///     (2 bytes) string input length
    ///     (4 bytes) keycode
    ///     (1 byte) isCaps (true or false) - is caps locked
    ///     (x bytes) input itself
    ///     Note : on Javascript side : event.keyIdentifier is deprecated, see https://www.w3.org/TR/uievents/#uievents-keyboardevent-key
    /// </summary>
    public class KeyboardInputMessage : GenericMessage
    {
        // ReSharper disable once PossibleNullReferenceException
        private static readonly ILog log = LogManager.GetLogger(typeof (KeyboardInputMessage).Name);

        public int KeyCode { get; private set; }
        public bool Shift { get; private set; }
        public bool Control { get; private set; }
        public bool Alt { get; private set; }
        public string Input { get; private set; }
        public bool IsCapsLocked { get; private set; }

        public KeyboardInputMessage()
        { }

        /// <summary>
        /// keyValue is accepted but not stored or sent.
        /// </summary>
        public KeyboardInputMessage(int keyCode, bool shift, bool control, bool alt, int keyValue, bool isCapsLock, string input)
        {
            KeyCode = keyCode;
            Shift = shift;
            Control = control;
            Alt = alt;
            Input = input;
            IsCapsLocked = isCapsLock;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.KeyboardInput;
            }
        }

        public override byte[] GetRawMessage()
        {
            // Throws when Input is null, so the parameterless constructor needs Input to be set
            // before sending.
            byte[] inputBytes = Encoding.UTF8.GetBytes(Input);

            // The 10 body bytes are shift, control, alt, a 2-byte big-endian input length, a
            // 4-byte keycode and caps lock. The text starts at 16.
            int messageLength = 6 + 10 + inputBytes.Length;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.KeyboardInput; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);

            // Flags are sent as 0 or 1, and the receiver treats only 1 as true.
            buffer[6] = (byte) (Shift ? 1 : 0);
            buffer[7] = (byte) (Control ? 1 : 0);
            buffer[8] = (byte) (Alt ? 1 : 0);
            buffer[9] = (byte)(inputBytes.Length / 256);
            buffer[10] = (byte)(inputBytes.Length % 256);
            // Little-endian keycode at offset 11, placed after the length field.
            Buffer.BlockCopy(BitConverter.GetBytes(KeyCode), 0, buffer, 11, 4);

            buffer[15] = (byte)(IsCapsLocked ? 1 : 0);
            Buffer.BlockCopy(inputBytes, 0, buffer, 16, inputBytes.Length);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // Big-endian length read from bytes 9 and 10, e.g. 0x00 0x03 gives a 3-byte input.
            int stringInputLength = message[9] * 256 + message[10];

            return new KeyboardInputMessage() {
                Shift = message[6] == 1,
                Control = message[7] == 1,
                Alt = message[8] == 1,
                IsCapsLocked = message[15] == 1,
                KeyCode = BitConverter.ToInt32(message, 11),
                Input = Encoding.UTF8.GetString(message, 16, stringInputLength)
            };
        }
    }
}

using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     Server or viewer: Tell to server (or to viewer) what command to execute
    ///     (2 bytes) message type (x00 15)
    ///     (4 bytes) total message length
    ///     (1 byte) command
    ///     (0 or 4 bytes) windows key value
    /// </summary>
    public class SendCommandMessage : GenericMessage
    {
        public CommandName Command { get; private set; }
        /// <summary>
        /// Null when no key is attached. The key's presence is what makes the frame 11 bytes
        /// instead of 7.
        /// </summary>
        public WindowsKeys? Key { get; private set; }

        public SendCommandMessage(CommandName command) => Command = command;

        public SendCommandMessage(CommandName command, WindowsKeys key)
        {
            Command = command;
            Key = key;
        }

        public override MessageType Type => MessageType.SendCommand;

        public override byte[] GetRawMessage()
        {
            int messageLength = 6 + 1;

            if (Key.HasValue) messageLength += 4;

            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.SendCommand; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);
            buffer[6] = (byte)Command;

            if (Key.HasValue) Buffer.BlockCopy(BitConverter.GetBytes((int)Key.Value), 0, buffer, 7, 4);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            CommandName commandName = (CommandName)message[6];

            // The frame length alone decides whether a key is present. Any length from 8 to 10
            // makes ToInt32 throw.
            if (message.Length > 7)
            {
                WindowsKeys key = (WindowsKeys)BitConverter.ToInt32(message, 7);
                return new SendCommandMessage(commandName, key);
            }

            return new SendCommandMessage(commandName);
        }
    }
}

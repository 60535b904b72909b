/*
 * Carries a chat line as a sender name and a text, both UTF-8 encoded behind a 10-byte header that
 * holds two 2-byte lengths. GetMessage decodes the two strings and then rewrites relay notices, so
 * a line from the sender RELAY saying someone joined or left becomes a translated system message.
 */
using System;
using System.Text;

namespace Common.Client.Messages
{
    public class ChatMessage : GenericMessage
    {
        public string Username { get; private set; }
        public string Text { get; private set; }

        public ChatMessage(string username, string text)
        {
            Username = username;
            Text = text;
        }

        public override MessageType Type
        {
            get { return MessageType.Chat; }
        }

        /// <summary>
        /// Message type : Chat
        /// {
        /// [2bytes] Message type
        /// [4bytes] MessageLength
        /// [2bytes] Username length
        /// [2bytes] Message length
        /// [nbytes] Username
        /// [nbytes] Message
        /// }
        /// </summary>
        public override byte[] GetRawMessage()
        {
            var usernameBytes = Encoding.UTF8.GetBytes(Username);
            var messageBytes = Encoding.UTF8.GetBytes(Text);

            // Example: a 2-byte username and a 3-byte text give 10 + 2 + 3 = 15 bytes, with the
            // username at offsets 10–11 and the text at 12–14.
            var headerLength = 10 + usernameBytes.Length + messageBytes.Length;
            var data = new byte[headerLength];

            data[1] = (byte)MessageType.Chat;
            Buffer.BlockCopy(BitConverter.GetBytes(headerLength), 0, data, 2, 4);

            // Each length is stored high byte first, so two bytes cover 0 to 65535; a length of
            // 300 is written as 1 and 44.
            data[6] = (byte)(usernameBytes.Length / 256);
            data[7] = (byte)(usernameBytes.Length % 256);

            data[8] = (byte)(messageBytes.Length / 256);
            data[9] = (byte)(messageBytes.Length % 256);

            Buffer.BlockCopy(usernameBytes, 0, data, 10, usernameBytes.Length);
            Buffer.BlockCopy(messageBytes, 0, data, 10 + usernameBytes.Length, messageBytes.Length);

            return data;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // Rebuilds the high-byte-first lengths; the text starts right after the username, at
            // 10 plus the username length.
            var usernameLength = message[6] * 256 + message[7];
            var messageLength = message[8] * 256 + message[9];

            var username = Encoding.UTF8.GetString(message, 10, usernameLength);
            var text = Encoding.UTF8.GetString(message, 10 + usernameLength, messageLength);
            var chatMessage = new ChatMessage(username, text);
            chatMessage.RetrieveRelayChatMessageTranslation();

            return chatMessage;
        }

        private void RetrieveRelayChatMessageTranslation()
        {
            // Only lines whose sender is exactly RELAY (case-sensitive) are rewritten; any other
            // line is returned as received.
            if (!Username.Equals("RELAY")) { return; }

            if (Text.EndsWith(" JOINED"))
            {
                // For "guest1 JOINED" the name is "guest1"; a bare " JOINED" leaves an empty name,
                // and the line stays unchanged.
                var username = Text.Substring(0, Text.Length - " JOINED".Length);
                if (username != null && username.Length > 0)
                {
                    Username = Lang.Translate("V1", "System");
                    Text =
                        Lang.Translate("V1", "USERNAMEHasJoinedTheRoom").Replace("%USERNAME%", username);
                }
            }
            else if (Text.EndsWith(" LEFT"))
            {
                var username = Text.Substring(0, Text.Length - " LEFT".Length);
                if (username != null && username.Length > 0)
                {
                    Username = Lang.Translate("V1", "System");
                    Text = Lang.Translate("V1", "USERNAMEHasLeftTheRoom").Replace("%USERNAME%", username);
                }
            }
        }
    }
}

/*
 * Frames and unframes the messages exchanged over an SslStream. Every message starts with a
 * six-byte header: a two-byte type read high byte first, then a four-byte total length that
 * includes the header, in the machine's byte order as BitConverter writes it. Read takes one whole
 * message off the stream after checking its type and length. TryParse then passes that buffer, the
 * stream and Read's byte count to the GetMessage of the subclass for that type. A short header or
 * a cut-off body is reported only through bytesRead, which comes back below six or as zero, so
 * check that count before parsing.
 */
using System;
using System.Net.Security;
using System.Threading;

namespace Common.Client.Messages
{
    public abstract class GenericMessage
    {
        /// <summary>
        /// Logging callback for Read, which always passes one string already built with
        /// String.Format and leaves args unset.
        /// </summary>
        public delegate void MessageLogger(string content, object[] args = null);

        public const int CommonHeaderLength = 6;
        public const int MaxBufferLength = 65536;

        public abstract MessageType Type
        {
            get;
        }

        public abstract byte[] GetRawMessage();

        /// <summary>
        /// The type is bytes 0 and 1, high byte first: x00 0B gives 0 * 256 + 11 = 11. Encoders
        /// that set only byte 1 can therefore express only types 0 to 255.
        /// </summary>
        public static MessageType ParseMessageType(byte[] message)
        {
            return (MessageType)(message[0] * 256 + message[1]);
        }

        /// <summary>
        /// The total length is bytes 2 to 5, read in machine byte order, so the array must hold at
        /// least six bytes.
        /// </summary>
        public static int ParseMessageLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 2);
        }

        /// <summary>
        /// Builds the typed message for the header's type and returns true only when one was built.
        /// An unknown type returns false after a console note. A parser's ArgumentException,
        /// IndexOutOfRangeException or OverflowException, raised when a length field points past
        /// the buffer, also gives false; any other exception reaches the caller.
        /// </summary>
        public static bool TryParse(byte[] message, SslStream sslStream, int bytesRead, out GenericMessage receivedMessage)
        {
            receivedMessage = null;

            MessageType messageType = ParseMessageType(message);

            try
            {
                switch (messageType)
                {
                    case MessageType.SharerConnection:
                        receivedMessage = SharerConnectionMessage.GetMessage(message);
                        break;

                    case MessageType.ViewerConnection:
                        receivedMessage = ViewerConnectionMessage.GetMessage(message);
                        break;

                    case MessageType.KeyboardInput:
                        receivedMessage = KeyboardInputMessage.GetMessage(message);
                        break;

                    case MessageType.MouseInput:
                        receivedMessage = MouseInputMessage.GetMessage(message);
                        break;

                    // Screen frames and file uploads are the only types whose parsers also take
                    // the stream and the byte count.
                    case MessageType.ScreenFrame:
                        receivedMessage = ScreenFrameMessage.GetMessage(message, sslStream, bytesRead);
                        break;

                    case MessageType.Chat:
                        receivedMessage = ChatMessage.GetMessage(message);
                        break;

                    case MessageType.GetRoomUsernames:
                        receivedMessage = GetRoomUsernamesMessage.GetMessage(message);
                        break;

                    case MessageType.SharerMouse:
                        receivedMessage = SharerMouseMessage.GetMessage(message);
                        break;

                    case MessageType.SharerInfo:
                        receivedMessage = SharerInfoMessage.GetMessage(message);
                        break;

                    case MessageType.CannotConnect:
                        receivedMessage = CannotConnectMessage.GetMessage(message);
                        break;

                    case MessageType.UploadCommand:
                        receivedMessage = UploadMessage.GetMessage(message);
                        break;

                    case MessageType.UploadFile:
                        receivedMessage = UploadFileMessage.GetMessage(message, sslStream, bytesRead);
                        break;

                    case MessageType.ClipboardChanged:
                        receivedMessage = ClipboardMessage.GetMessage(message);
                        break;

                    case MessageType.SharerHasLeft:
                        receivedMessage = SharerHasLeftMessage.GetMessage(message);
                        break;

                    case MessageType.SharerSessionSwitch:
                        receivedMessage = SharerSessionSwitchMessage.GetMessage(message);
                        break;

                    case MessageType.ChangeMonitor:
                        receivedMessage = ChangeMonitorMessage.GetMessage(message);
                        break;

                    case MessageType.NoViewerLeft:
                        receivedMessage = NoViewerLeftRelayMessage.GetMessage(message);
                        break;

                    case MessageType.SendCommand:
                        receivedMessage = SendCommandMessage.GetMessage(message);
                        break;

                    case MessageType.CannotCaptureSession:
                        receivedMessage = CannotCaptureSessionMessage.GetMessage(message);
                        break;

                    case MessageType.LicenseIsTrial:
                        receivedMessage = LicenseIsTrialMessage.GetMessage(message);
                        break;

                    case MessageType.VideoQuality:
                        receivedMessage = VideoQualityMessage.GetMessage(message);
                        break;

                    case MessageType.ValidatePassword:
                        receivedMessage = ValidatePasswordMessage.GetMessage(message);
                        break;

                    case MessageType.RerunAsAdmin:
                        receivedMessage = RerunAsAdminMessage.GetMessage(message);
                        break;

                    case MessageType.UnattendedIncomingSession:
                        receivedMessage = UnattendedIncomingSessionMessage.GetMessage(message);
                        break;

                    case MessageType.UnattendedCommandEvent:
                        receivedMessage = UnattendedCommandEventMessage.GetMessage(message);
                        break;

                    case MessageType.MemoryDump:
                        receivedMessage = MemoryDumpMessage.GetMessage(message);
                        break;

                    case MessageType.MemoryDumpResponse:
                        receivedMessage = MemoryDumpResponseMessage.GetMessage(message);
                        break;

                    // A type with no case leaves receivedMessage null, so the method returns
                    // false.
                    default:
                        Console.WriteLine("Received unknown message type: " + messageType);
                        break;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is IndexOutOfRangeException || ex is OverflowException)
            {
                // field lengths or offsets that do not fit in the received message
                Console.WriteLine("Received malformed message of type: " + messageType);
                receivedMessage = null;
            }

            return receivedMessage != null;
        }

        /// <summary>
        /// Returns the full buffer of one message, header included. The array is complete only when
        /// bytesRead equals its length.
        /// </summary>
        public static byte[] Read(SslStream sslStream, out int bytesRead, MessageLogger Log)
        {
            if (Log == null)
            {
                // A null logger falls back to Console.WriteLine, whose format-and-args overload
                // matches MessageLogger.
                Log = Console.WriteLine;
            }

            // Each log line is prefixed with the id of the reading thread.
            int threadId = Thread.CurrentThread.ManagedThreadId;

            bytesRead = 0;

            // read the first 6 bytes to find out the type and the length of the packet
            byte[] buffer = new byte[CommonHeaderLength];
            // A single Read may return fewer than six bytes, for example zero when the peer has
            // closed the stream.
            bytesRead = sslStream.Read(buffer, 0, CommonHeaderLength);

            if (bytesRead != CommonHeaderLength) // sanity check - I don't think it could happen
            {
                Log(String.Format("[{0}] Error - number of bytes read ({1}) is different than the common header length", threadId, bytesRead));
                // The short header buffer is returned as it is. Here bytesRead, not the array
                // length, shows that no message came through.
                return buffer;
            }

            MessageType type = ParseMessageType(buffer);
            if (!Enum.IsDefined(typeof(MessageType), type)) // message types are not sequential whole numbers, .IsDefined is good
            {
                // read the first 100 bytes just to have an idea of what's happening
                byte[] buffer100 = new byte[100];
                Buffer.BlockCopy(buffer, 0, buffer100, 0, bytesRead);
                // The header stays at the front of the 100-byte dump. This one extra Read may fill
                // fewer than 94 bytes, and the rest stays zero.
                bytesRead += sslStream.Read(buffer100, bytesRead,  100 - bytesRead);

                string hex = BitConverter.ToString(buffer100).Replace("-", ""); // e.g. 6B958D9028BC518B99F29197AE729A09144CE6784F3140E982875C0F3D158BF3

                throw new Exception("UNKNOWN MESSAGE TYPE - START OF MESSAGE: " + hex);
            }

            string messageTypeName = Enum.GetName(typeof(MessageType), type);

            // different checks happen each time we read from the network
            int messageLength = ParseMessageLength(buffer);
            // Lengths above 1,048,576 bytes are refused before any buffer is allocated, which caps
            // the memory used per message.
            if (messageLength > 1048576)
            {
                throw new Exception("Security - will not handle messages of more than 1MB");
            }
            // This also rejects negative values, which appear when the top bit of the length bytes
            // is set. A length of exactly 6 is a valid header-only message.
            if (messageLength < CommonHeaderLength)
            {
                throw new Exception("Invalid message length (" + messageLength + ") - shorter than the common header length");
            }
            byte[] message = new byte[messageLength];
            // The header is copied to the front so parsers can index every field from offset 0 of
            // the returned array.
            Buffer.BlockCopy(buffer, 0, message, 0, bytesRead);

            // i starts at 1 so the loop is entered, and a Read that returns 0 at end of stream
            // stops it. Example: a length of 20 after a 6-byte header needs 14 more bytes, taken
            // in as many passes as the stream delivers them.
            int i = 1;
            while (bytesRead < messageLength && i > 0)
            {
                i = sslStream.Read(message, bytesRead, messageLength - bytesRead); // just to make sure i don't read more than "messageLength" bytes
                bytesRead += i;
            }
            if (bytesRead < messageLength && i <= 0)
            {
                Log(String.Format("[{0}] Receiving bad or incomplete {1} message ({2}/{3} bytes) - ending connection", threadId, messageTypeName, bytesRead, messageLength));
                // A zero bytesRead marks the connection as ended, and the partly filled buffer is
                // still returned.
                bytesRead = 0; // end of connection ?
            }

            return message;
        }
    }
}

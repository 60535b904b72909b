namespace Common.Client.Messages
{
    using System;
    using System.Text;

    public class UploadMessage : GenericMessage
    {
        /// <summary>
        /// Gets the upload action.
        /// </summary>
        public UploadAction Action { get; private set; }

        /// <summary>
        /// Gets the identifier of the upload.
        /// </summary>
        public int UploadId { get; private set; }

        /// <summary>
        /// Gets length of the file that will be sent.
        /// </summary>
        public int FileLength { get; private set; }

        /// <summary>
        /// Gets the nam of the file.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Tells if upload service should handle the received file as a clipboard.
        /// </summary>
        public bool IsForClipboard { get; private set; }

        public UploadMessage(UploadAction action, int uploadId, int fileLength, string filename, bool isForClipboard = false)
        {
            this.Action = action;
            this.UploadId = uploadId;
            this.FileLength = fileLength;
            this.FileName = filename;
            this.IsForClipboard = isForClipboard;
        }

        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        public override MessageType Type
        {
            get { return MessageType.UploadCommand; }
        }

        /// <summary>
        /// Gets the raw byte array of the message.
        /// </summary>
        public override byte[] GetRawMessage()
        {
            // Layout: type at 1, total length at 2-5, action at 6, upload ID at 7-10, clipboard
            // flag at 11, file length at 12-15, name length at 16-19, and the name from 20. These
            // lengths are 32-bit, unlike the two-byte lengths in the other messages.
            var filename = System.Text.Encoding.UTF8.GetBytes(this.FileName);
            // For example, a 12-byte name gives 32.
            var totalMessageSize = 20 + filename.Length;
            var message = new byte[totalMessageSize];

            message[1] = (byte)this.Type;
            Buffer.BlockCopy(BitConverter.GetBytes(totalMessageSize), 0, message, 2, 4);
            message[6] = (byte)this.Action;
            Buffer.BlockCopy(BitConverter.GetBytes(this.UploadId), 0, message, 7, 4);
            message[11] = this.IsForClipboard ? (byte)0x01 : (byte)0x00;
            Buffer.BlockCopy(BitConverter.GetBytes(this.FileLength), 0, message, 12, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(filename.Length), 0, message, 16, 4);

            if (filename.Length > 0)
            {
                Buffer.BlockCopy(filename, 0, message, 20, filename.Length);
            }

            return message;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            var action = message[6];
            var uploadId = BitConverter.ToInt32(message, 7);
            // Only 0x01 counts as true; any other byte reads as false.
            var isForClipboard = message[11] == 0x01;
            var fileLength = BitConverter.ToInt32(message, 12);
            var fileNameLength = BitConverter.ToInt32(message, 16);
            // A name length of zero decodes to an empty name.
            var filename = System.Text.Encoding.UTF8.GetString(message, 20, fileNameLength);

            return new UploadMessage((UploadAction)action, uploadId, fileLength, filename, isForClipboard);
        }
    }
}

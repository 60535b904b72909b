/*
 * Carries one numbered chunk of an upload as a binary message. The 18-byte header holds the type
 * at byte 1, then four 4-byte integers written with BitConverter at offsets 2, 6, 10 and 14: total
 * size, upload ID, sequence number and chunk length. The chunk data starts at byte 18.
 * GetUploadId, GetSequenceNumber and GetFilePartLength read those fields from a raw buffer, and
 * GetMessage uses them to rebuild the message.
 */
namespace Common.Client.Messages
{
    using System;
    using System.Net.Security;

    public class UploadFileMessage : GenericMessage
    {
        /// <summary>
        /// Max Length of Filepart data.
        /// </summary>
        public const int MaxFilePartLength = 65518;

        /// <summary>
        /// Identifier of the upload.
        /// </summary>
        public int UploadId { get; private set; }

        /// <summary>
        /// Number of the part in SequenceUpload
        /// </summary>
        public int SequenceNumber { get; private set; }

        /// <summary>
        /// FilePart Length
        /// </summary>
        public int FilePartLength { get; private set; }

        /// <summary>
        /// Gets the raw byte array of the message.
        /// </summary>
        public byte[] FilePartData { get; private set; }

        /// <summary>
        /// Keeps the given array as it is; only the first length bytes are sent, so the array may
        /// be larger than the chunk.
        /// </summary>
        public UploadFileMessage(int uploadId, int sequenceNumber, byte[] data, int length)
        {
            this.UploadId = uploadId;
            this.SequenceNumber = sequenceNumber;
            this.FilePartData = data;
            this.FilePartLength = length;
        }

        /// <summary>
        /// Drops the chunk reference and sets its length to zero, so the instance no longer holds
        /// the data.
        /// </summary>
        public void Clear()
        {
            this.FilePartLength = 0;
            this.FilePartData = null;
        }

        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        public override MessageType Type
        {
            get { return MessageType.UploadFile; }
        }

        /// <summary>
        /// Gets the raw byte array of the message.
        /// </summary>
        public override byte[] GetRawMessage()
        {
            // A full chunk of MaxFilePartLength bytes gives 65518 + 18 = 65536 bytes in all.
            var totalmessageSize = 18 + this.FilePartLength;
            var message = new byte[totalmessageSize];
            message[1] = (byte)this.Type;
            Buffer.BlockCopy(BitConverter.GetBytes(totalmessageSize), 0, message, 2, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.UploadId), 0, message, 6, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceNumber), 0, message, 10, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.FilePartLength), 0, message, 14, 4);
            Buffer.BlockCopy(this.FilePartData, 0, message, 18, this.FilePartLength);

            return message;
        }

        public static int GetUploadId(byte[] message)
        {
            return BitConverter.ToInt32(message, 6);
        }

        public static int GetSequenceNumber(byte[] message)
        {
            return BitConverter.ToInt32(message, 10);
        }

        public static int GetFilePartLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 14);
        }

        public static GenericMessage GetMessage(byte[] message, SslStream sslStream, int bytesRead)
        {
            var uploadId = GetUploadId(message);
            var sequenceNumber = GetSequenceNumber(message);
            var filePartLength = GetFilePartLength(message);

            // Rejects a negative length or one longer than the bytes after the header; a 100-byte
            // buffer allows at most 82 bytes of chunk.
            if (filePartLength < 0 || filePartLength > message.Length - 18)
            {
                throw new ArgumentOutOfRangeException(nameof(message), "File part length does not match the message size.");
            }

            // Copies the chunk into its own array, so the rebuilt message no longer depends on the
            // source buffer.
            var filePartData = new byte[filePartLength];
            Buffer.BlockCopy(message, 18, filePartData, 0, filePartLength);

            return new UploadFileMessage(uploadId, sequenceNumber, filePartData, filePartLength);
        }
    }
}

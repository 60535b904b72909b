/*
 * Reassembles a file that arrives in numbered parts and writes it to disk. The constructor sizes
 * one slot per expected part, and AppendData fills or replaces slots while tracking the received
 * byte count. Create checks that the count matches Length and that every slot holds data, then
 * writes the parts in sequence order.
 */
using Common.Client.Messages;
using System;

namespace Common.Client.Models
{
    internal class UploadedFile
    {
        public const int MaxFileLength = 2147483591;
        private readonly byte[][] fileParts;

        internal ConnectionInfo.ConnectionRole Role { get; private set; }
        internal int UploadId { get; private set; }
        internal string Filename { get; private set; }
        internal int Length { get; private set; }
        internal int CurrentLength { get; private set; }
        internal int Sequences { get; private set; }
        internal bool IsCompleted { get { return Length == CurrentLength; } }
        internal string DestinationFilePath { get; private set; }

        internal UploadedFile(ConnectionInfo.ConnectionRole role, int uploadId, string filename, int length, string destinationFilePath, bool isFromClipboard = false)
        {
            Role = role;
            UploadId = uploadId;
            Filename = filename;
            Length = length;
            CurrentLength = 0;
            // Parts hold up to 65518 bytes, so a 150000-byte file needs ceil(2.29) = 3 parts; a
            // length of 0 gives no parts and counts as complete at once.
            Sequences = Convert.ToInt32(Math.Ceiling(length / 65518d));
            DestinationFilePath = destinationFilePath;
            fileParts = new byte[Sequences][];
        }

        internal void AppendData(UploadFileMessage message)
        {
            // Parts for another upload, with a sequence number outside 1..Sequences, or with an
            // inconsistent length are dropped without notice.
            if (!message.UploadId.Equals(UploadId)) { return; }
            if (message.SequenceNumber < 1 || message.SequenceNumber > Sequences) { return; }
            if (message.FilePartData == null || message.FilePartLength < 0 || message.FilePartLength > message.FilePartData.Length) { return; }

            int index = message.SequenceNumber - 1;

            int previousLength = fileParts[index] != null ? fileParts[index].Length : 0;
            // A resent part replaces the earlier one. With Length 100, 60 bytes received and part
            // 2 holding 40, a new 30-byte part 2 passes (30 ≤ 100 − 60 + 40 = 80) and leaves 50
            // received.
            if (message.FilePartLength > Length - CurrentLength + previousLength) { return; }

            fileParts[index] = new byte[message.FilePartLength];

            Buffer.BlockCopy(message.FilePartData, 0, fileParts[index], 0, message.FilePartLength);

            CurrentLength = CurrentLength - previousLength + message.FilePartLength;
        }

        internal bool Create(out string errorMessage)
        {
            errorMessage = "";
            try
            {
                if (!IsCompleted)
                {
                    errorMessage = "> Failed to download file: expected data length (" + Length + ") is not equals to received data length (" + CurrentLength + ")";
                    return false;
                }
                for (int i = 0; i < Sequences; i++)
                {
                    // An empty slot counts as missing even when the byte totals match.
                    if (fileParts[i] == null || fileParts[i].Length == 0)
                    {
                        errorMessage = "> Failed to download file: missing sequence number " + (i + 1);
                        return false;
                    }
                }

                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(DestinationFilePath));
                System.IO.File.WriteAllBytes(DestinationFilePath, GetFileData());
                return true;
            }
            catch (Exception e)
            {
                errorMessage = "> Failed to download file: " + e.Message;
                return false;
            }
        }

        private byte[] GetFileData()
        {
            byte[] fileData = new byte[Length];
            var offset = 0;

            for (int i = 0; i < Sequences; i++)
            {
                // Relies on Create's checks that every slot is filled and that the sizes add up to
                // Length.
                Buffer.BlockCopy(fileParts[i], 0, fileData, offset, fileParts[i].Length);
                offset += fileParts[i].Length;
            }

            return fileData;
        }

    }
}

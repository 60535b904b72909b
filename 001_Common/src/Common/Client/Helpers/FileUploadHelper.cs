using Common.Client.Messages;
using System;
using System.IO;
using System.Threading;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Sends a file as one UploadMessage followed by numbered UploadFileMessage parts, and tells
    /// where a received file is written.
    /// </summary>
    public class FileUploadHelper
    {
        private static int lastUploadId = 0;

        public string DownloadDirectory { get; private set; }

        public FileUploadHelper(string downloadDirectory)
        {
            DownloadDirectory = downloadDirectory;
        }

        /// <summary>
        /// Keeps only the file name part, so a received name cannot point outside the download
        /// folder.
        /// </summary>
        public string GetDestinationFilePath(string filename)
        {
            return Path.Combine(DownloadDirectory, Path.GetFileName(filename));
        }

        public void SendFile(NetworkManager networkManager, string filePath)
        {
            byte[] content = File.ReadAllBytes(filePath);
            int uploadId = Interlocked.Increment(ref lastUploadId);

            networkManager.SendMessage(new UploadMessage(UploadAction.Send, uploadId, content.Length, Path.GetFileName(filePath)));
            int sequenceNumber = 1;
            for (int offset = 0; offset < content.Length; offset += UploadFileMessage.MaxFilePartLength, sequenceNumber++)
            {
                int length = Math.Min(UploadFileMessage.MaxFilePartLength, content.Length - offset);
                byte[] part = new byte[length];
                Buffer.BlockCopy(content, offset, part, 0, length);
                networkManager.SendMessage(new UploadFileMessage(uploadId, sequenceNumber, part, length));
            }
        }
    }
}

/*
 * Exposes the counts of bytes uploaded and downloaded as 64-bit values.
 */
namespace Common.Client.Interfaces
{
    public interface IUploadDownloadInfo
    {
        public long NbBytesUploaded { get; }
        public long NbBytesDownloaded { get; }
    }
}

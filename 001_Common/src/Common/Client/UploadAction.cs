/*
 * Tells whether an upload is sent (1) or cancelled (2).
 */
namespace Common.Client
{
    public enum UploadAction : byte
    {
        Send = 1,
        Cancel
    }
}

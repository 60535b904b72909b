namespace RemoteSupport.Interfaces
{
    /// <summary>
    /// A settings panel with a preview window that follows the main form when it moves.
    /// </summary>
    public interface IRefreshPreviewPosition
    {
        void RefreshPreviewPosition();
    }
}

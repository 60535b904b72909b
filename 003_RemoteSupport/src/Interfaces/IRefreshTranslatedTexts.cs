namespace RemoteSupport.Interfaces
{
    /// <summary>
    /// A form or control whose texts are translated again after a language change.
    /// </summary>
    public interface IRefreshTranslatedTexts
    {
        void RefreshTranslatedTexts();
    }
}

namespace Common.Client
{
    /// <summary>
    /// Windows virtual-key codes, carried as their int value in commands.
    /// </summary>
    public enum WindowsKeys
    {
    }
}

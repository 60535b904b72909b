/*
 * Contract for turning a Windows key code into its Unicode text.
 */
namespace Common.Client.Interfaces
{
    public interface IKeyMapping
    {
        string KeyCodeToUnicode(WindowsKeys key);
    }
}

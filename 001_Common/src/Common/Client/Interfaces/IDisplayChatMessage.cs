/*
 * Contract for showing a chat message from a user, optionally in bold.
 */
namespace Common.Client.Interfaces
{
    public interface IDisplayChatMessage
    {
        void DisplayChatMessage(string username, string text, bool isBold = false);
    }
}

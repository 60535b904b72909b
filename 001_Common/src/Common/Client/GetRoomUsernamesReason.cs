/*
 * Gives why a room's username list is sent: UsernameAlreadyUsed is 1 and UpdateRoomUserList
 * follows as 2.
 */
namespace Common.Client
{
    public enum GetRoomUsernamesReason : byte
    {
        UsernameAlreadyUsed = 1,
        UpdateRoomUserList,
    }
}

/*
 * Lists the reasons a connection attempt can be refused, stored in one byte. Numbering starts at
 * 1, so a zero byte matches no named reason, and each existing number must keep its meaning.
 */
namespace Common.Client
{
    public enum CannotConnectReason : byte
    {
        UsernameAlreadyUsed = 1,
        SharerAlreadyExist = 2,
        UnattendedIdAlreadyExist = 3,
        TooManyConnectionFromSameComputerName = 4,
        TooManyConnectionFromDifferentComputerName = 5,
        TooManyConnectionFromDifferentAgent = 6,
        InvalidLicense = 7,
        TrialExpired = 8,
        UnauthenticatedSession = 9,
        UnattendedComputerNotRegistered = 10,
        UnattendedServiceUpdateRequired = 11,
        SharerIsNotConnected = 12,
        InvalidPassword = 13,
        UnattendedServiceNotStarted = 14
    }
}

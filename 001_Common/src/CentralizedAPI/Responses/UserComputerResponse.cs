/*
 * Describes a computer as it appears in a user's list, with connection state, sharing, folder,
 * owner and Wake-on-LAN details, plus a copy constructor that builds a new instance from an
 * existing one.
 */
namespace CentralizedAPI.Responses
{
    public class UserComputerResponse
    {
        public int UserComputerId { get; set; }
        public string RemoteSupportId { get; set; }
        public string Password { get; set; }
        public bool IsConnected { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Visibility is a signed byte, so it holds values from -128 to 127.
        /// </summary>
        public sbyte Visibility { get; set; }
        public bool IsShared { get; set; }
        public int UserId { get; set; }
        public bool IsUnattendedEnabled { get; set; }
        public int FolderId { get; set; }
        public bool IsWakeOnLanEnabled { get; set; }
        public string? LastMacAddresses { get; set; }
        public string? LastIpv4Address { get; set; }
        public string OwnerEmail { get; set; }
        public string FolderName { get; set; }

        public UserComputerResponse() { }

        /// <summary>
        /// Copies all sixteen properties one by one, and string properties end up sharing the same
        /// immutable instances. A property added to the class is not copied unless it is also
        /// assigned here.
        /// </summary>
        public UserComputerResponse(UserComputerResponse accountComputerResponse)
        {
            UserComputerId = accountComputerResponse.UserComputerId;
            RemoteSupportId = accountComputerResponse.RemoteSupportId;
            Password = accountComputerResponse.Password;
            IsConnected = accountComputerResponse.IsConnected;
            Name = accountComputerResponse.Name;
            Description = accountComputerResponse.Description;
            Visibility = accountComputerResponse.Visibility;
            IsShared = accountComputerResponse.IsShared;
            UserId = accountComputerResponse.UserId;
            IsUnattendedEnabled = accountComputerResponse.IsUnattendedEnabled;
            FolderId = accountComputerResponse.FolderId;
            OwnerEmail = accountComputerResponse.OwnerEmail;
            FolderName = accountComputerResponse.FolderName;
            IsWakeOnLanEnabled = accountComputerResponse.IsWakeOnLanEnabled;
            LastIpv4Address = accountComputerResponse.LastIpv4Address;
            LastMacAddresses = accountComputerResponse.LastMacAddresses;
        }
    }
}

/*
 * Groups a user's computers and their folders into two separate sequences in one response, and
 * each computer carries its own FolderId and FolderName.
 */
using System.Collections.Generic;

namespace CentralizedAPI.Responses
{
    public class UserComputersAndFoldersResponse
    {
        public IEnumerable<UserComputerResponse> UserComputers { get; set; }
        public IEnumerable<UserComputerFolderResponse> UserComputerFolders { get; set; }
    }
}

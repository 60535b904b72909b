/*
 * Treats two UserComputerFolder objects as equal when their Id values match, ignoring every other
 * property, and hashes by Id so hash-based collections and LINQ set operations agree with that
 * rule.
 */
using System.Collections.Generic;

namespace CentralizedAPI.Models
{
    public class UserComputerFolderComparer : IEqualityComparer<UserComputerFolder>
    {
        public bool Equals(UserComputerFolder x, UserComputerFolder y) => x.Id == y.Id;

        public int GetHashCode(UserComputerFolder obj) => obj.Id.GetHashCode();
    }
}

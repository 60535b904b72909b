/*
 * Response holding a signature GUID and key, defaulting to Guid.Empty and an empty string.
 */
using System;

namespace CentralizedAPI.Responses
{
    public class LoginResponse
    {
        public Guid SignatureGuid { get; set; } = Guid.Empty;
        public string SignatureKey { get; set; } = string.Empty;
    }
}

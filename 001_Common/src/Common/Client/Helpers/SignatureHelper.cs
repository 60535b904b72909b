using Common.Client.Settings;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Signs API requests with the HMAC-SHA256 of the signature key over
    /// method, "/", URI, signature GUID, Unix timestamp and body, joined with no separator.
    /// </summary>
    public static class SignatureHelper
    {
        public static bool TryGenerateSignature(string method, string uri, out string signature, out string timestamp, string serializedBodyContent = null)
        {
            timestamp = ((uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds).ToString();
            signature = null;
            string signatureKey = GlobalSettings.SignatureKey;
            if (string.IsNullOrEmpty(signatureKey))
            {
                return false;
            }
            signature = ComputeHmacSha256(method + "/" + uri + GlobalSettings.SignatureGuid + timestamp + serializedBodyContent, signatureKey);
            return true;
        }

        public static string ComputeHmacSha256(string data, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}

/*
 * Encrypts and decrypts generated unattended passwords with AES, deriving the key from a built-in
 * secret joined with a salt. Both methods build the same key and IV, so text encrypted with one
 * salt decrypts only with that salt. Output is Base64, and empty input gives empty output either
 * way.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Common.Client.Helpers
{
    public static class SecretHelper
    {
        /// <summary>
        /// Represent the password for unattended (not typed but generated).
        /// </summary>
        public static class UnattendedPassword
        {
            private const string Secret = "<UNATTENDED_PASSWORD_SECRET>";

            /// <summary>
            /// Hashes secret plus salt with MD5 and writes the 16 hash bytes as lowercase hex,
            /// giving a 32-character string.
            /// </summary>
            private static string CreateFixedSizeKey(string salt)
            {
                using var md5 = MD5.Create();
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(Secret + salt)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }

            public static string EncryptString(string salt, string plainText)
            {
                if (string.IsNullOrEmpty(plainText))
                    return string.Empty;

                var iv = new byte[16];
                byte[] array;
                var key = CreateFixedSizeKey(salt); // This will produce a salted 32 bytes key

                using var aes = Aes.Create();
                // The 32 ASCII hex characters become 32 bytes, which AES uses as a 256-bit key.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using var memoryStream = new MemoryStream();
                using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                // Disposing the writer here closes the crypto stream and writes the final padded
                // block, so ToArray below sees the complete ciphertext.
                using (var streamWriter = new StreamWriter(cryptoStream))
                {
                    streamWriter.Write(plainText);
                }

                array = memoryStream.ToArray();

                return System.Convert.ToBase64String(array);
            }

            public static string DecryptString(string salt, string cipherText)
            {
                if (string.IsNullOrEmpty(cipherText))
                    return string.Empty;

                var iv = new byte[16];
                // Malformed Base64 makes FromBase64String throw FormatException before any
                // decryption starts.
                var buffer = System.Convert.FromBase64String(cipherText);
                var key = CreateFixedSizeKey(salt);

                using var aes = Aes.Create();
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                
                var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using var memoryStream = new MemoryStream(buffer);
                using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                using var streamReader = new StreamReader(cryptoStream);
                // Reads the plaintext back as UTF-8, matching the default encoding of the writer
                // in EncryptString.
                return streamReader.ReadToEnd();
            }
        }
    }
}

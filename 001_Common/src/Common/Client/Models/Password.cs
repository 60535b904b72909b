using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Client.Models
{
    public static class Password
    {
        // Visually similar looking characters such as capital 'I', capital 'O' and numeral '0' have been removed to avoid confusion due to the font being used.
        private static readonly string PasswordChar = "ABCDEFGHKMNPQRSTUVWXYZ123456789";
        /// <summary>
        /// Builds charNumber characters from PasswordChar using a cryptographic generator. Zero or
        /// negative lengths return an empty string.
        /// </summary>
        public static string Generate(int charNumber = 4)
        {
            if (charNumber <= 0) { return string.Empty; }
            StringBuilder builder = new StringBuilder(charNumber);
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < charNumber; i++)
                {
                    builder.Append(GetRandomLetter(random));
                }
            }
            return builder.ToString();
        }

        private static string GetRandomLetter(RandomNumberGenerator random)
        {
            byte[] randomBytes = new byte[4];
            random.GetBytes(randomBytes);
            // Maps the random 32-bit value onto the 31-character set, giving an index from 0 to
            // 30.
            uint index = BitConverter.ToUInt32(randomBytes, 0) % (uint)PasswordChar.Length;
            return PasswordChar[(int)index].ToString();
        }
    }
}

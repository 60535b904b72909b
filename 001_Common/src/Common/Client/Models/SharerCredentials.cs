/*
 * Holds the sharer's support ID and a password that is generated as four characters whenever it is
 * read while empty.
 */
namespace Common.Client.Models
{
    internal class SharerCredentials
    {
        public static string MyRemoteSupportId = string.Empty;
        private static string password { get; set; } = string.Empty;

        public static string MyPassword
        {
            get
            {
                if (!string.IsNullOrEmpty(password)) { return password; }
                password = Password.Generate(4);
                return password;
            }
            set { password = value; }
        }
    }
}

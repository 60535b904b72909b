using System;
using System.Drawing;
using System.Net.Mail;

namespace Common.Client.Helpers
{
    public static class ValidationHelper
    {
        public static bool IsValidEmailAddress(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }
            try
            {
                var address = new MailAddress(email);
                return address.Address == email.Trim() && address.Host.Contains(".");
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static bool IsValidImage(string filePath)
        {
            try
            {
                using (Image.FromFile(filePath))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

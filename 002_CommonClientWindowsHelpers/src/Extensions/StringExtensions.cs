using System.Linq;

namespace Common.Client.Windows.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Keeps letters, digits, '-' and '_', so the text can serve as a file name.
        /// </summary>
        public static string RemoveSpecialCharacters(this string value)
        {
            if (value == null)
                return string.Empty;

            return new string(value.Where(c => char.IsLetterOrDigit(c) || c == '-' || c == '_').ToArray());
        }
    }
}

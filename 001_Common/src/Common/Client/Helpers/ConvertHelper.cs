/*
 * Turns a byte count into text using decimal units, each a factor of 1000: 1500 gives "1.5 Kb" and
 * 2500000 gives "2.5 Mb". Terabytes keep up to three decimals and the other units up to two; any
 * value below 1000, negatives included, is shown as plain bytes.
 */
namespace Common.Client.Helpers
{
    public static class ConvertHelper
    {
        public static string ConvertNbBytesIntoReadableString(long nbBytes)
        {
            if (nbBytes < 1000L)
            {
                return $"{nbBytes} bytes";
            }

            if (nbBytes < 1000000L)
            {
                return $"{nbBytes / 1000d:0.##} Kb";
            }

            if (nbBytes < 1000000000L)
            {
                return $"{nbBytes / 1000000d:0.##} Mb";
            }

            if (nbBytes < 1000000000000)
            {
                return $"{nbBytes / 1000000000d:0.##} Gb";
            }

            return $"{nbBytes / 1000000000000d:0.###} Tb";
        }
    }
}

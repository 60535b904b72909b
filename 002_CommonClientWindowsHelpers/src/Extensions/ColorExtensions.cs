using Common.Client.Models;
using System.Drawing;

namespace Common.Client.Windows.Extensions
{
    public static class ColorExtensions
    {
        public static Color ToWindowsColor(this ArgbColor color)
        {
            return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
        }

        public static ArgbColor ToArgbColor(this Color color)
        {
            return new ArgbColor(color.A, color.R, color.G, color.B);
        }
    }
}

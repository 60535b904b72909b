using Common.Client.Models;
using System.Drawing;

namespace Common.Client.Windows.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Returns a copy of a one-colour icon painted in the given colour: every pixel keeps its
        /// transparency and takes the colour's red, green and blue.
        /// </summary>
        public static Image ApplyColor(this Image image, ArgbColor color)
        {
            if (image == null)
                return null;

            Bitmap result = new Bitmap(image);
            for (int y = 0; y < result.Height; y++)
            {
                for (int x = 0; x < result.Width; x++)
                {
                    Color pixel = result.GetPixel(x, y);
                    result.SetPixel(x, y, Color.FromArgb(pixel.A, color.Red, color.Green, color.Blue));
                }
            }
            return result;
        }
    }
}

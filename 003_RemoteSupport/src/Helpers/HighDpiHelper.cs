/*
 * Scales button and picture-box images by the control's horizontal dpi divided by 96. Each call
 * replaces the image with a new enlarged bitmap, so calling it twice on the same control enlarges
 * the image twice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RemoteSupport.Helpers
{
    /// <summary>
    /// Enlarges the images of buttons and picture boxes by the screen's scale (dpi / 96), so that
    /// they keep their size next to text on a high-dpi screen.
    /// </summary>
    public static class HighDpiHelper
    {
        public static void AdjustButtonImageDpiScale(Button button)
        {
            float scale = GetScale(button);
            // At 96 dpi the scale is exactly 1, and the images are left untouched.
            if (scale == 1f)
                return;

            if (button.Image != null)
                button.Image = Scale(button.Image, scale);
            if (button.BackgroundImage != null)
                button.BackgroundImage = Scale(button.BackgroundImage, scale);
        }

        public static void AdjustControlImagesDpiScale(System.Windows.Forms.Control control)
        {
            float scale = GetScale(control);
            if (scale == 1f)
                return;

            if (control.BackgroundImage != null)
                control.BackgroundImage = Scale(control.BackgroundImage, scale);
            if (control is PictureBox pictureBox && pictureBox.Image != null)
                pictureBox.Image = Scale(pictureBox.Image, scale);
        }

        private static float GetScale(System.Windows.Forms.Control control)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                // For example, 144 dpi gives 144 / 96 = 1.5.
                return graphics.DpiX / 96f;
            }
        }

        private static Image Scale(Image image, float scale)
        {
            // Sizes are truncated, not rounded. A 16x16 image at 1.5 becomes 24x24, while 13
            // pixels at 1.25 gives 16.25, which becomes 16.
            return new Bitmap(image, new Size((int)(image.Width * scale), (int)(image.Height * scale)));
        }
    }
}

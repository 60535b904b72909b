/*
 * Shows a borderless, topmost notice near the top of the primary screen with two translated lines
 * of text. The constructor sizes the form, places it, paints the text once into a 32-bit ARGB
 * bitmap and passes that bitmap to SelectBitmap, so the window's look is fixed after construction.
 * Dispose releases the bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using Common.Client;

namespace RemoteSupport.Forms
{
	public class BlockInputForm : PerPixelAlphaForm
	{
		private readonly IContainer components;
		private readonly Bitmap image;
		private readonly Color backgroundColor = Color.White;
		private readonly Brush textBrush = Brushes.DarkOrange;

		public BlockInputForm()
		{
			// This must run first, because it sets the 530x130 client size that the Width and
			// Height below depend on.
			InitializeComponent();

			components = new Container();

			// Center the form horizontally, near the top of the screen.
			StartPosition = FormStartPosition.Manual;
			// On a screen 1920 pixels wide, the left edge is (1920 - 530) / 2 = 695.
			Location = new Point((Screen.PrimaryScreen.Bounds.Width - Width) / 2, 10);

			// Set image.
			image = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(image))
			{
				graphics.Clear(backgroundColor);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

				string text = Lang.Translate("V3", "BlockInputInfo1")
						+ Environment.NewLine
						+ Environment.NewLine
						+ Lang.Translate("V3", "BlockInputInfo2");

				graphics.DrawString(text, new Font(Font.FontFamily, 14, FontStyle.Bold), textBrush, ClientRectangle, StringFormat.GenericDefault);

				// An opacity of 150 out of 255 scales the whole image, including its opaque white
				// background, to about 59%.
				SelectBitmap(image, 150);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			if (disposing && image != null)
			{
				image.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Designer

		private void InitializeComponent()
		{
			SuspendLayout();
			ClientSize = new Size(530, 130);
			Name = "BlockInputForm";
			ResumeLayout(false);
		}

		#endregion
	}
}

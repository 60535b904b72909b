/*
 * Serves as the base for borderless, topmost windows that stay out of the taskbar and take all
 * their pixels from a bitmap with per-pixel alpha. Outside design mode, the window is created
 * layered and transparent to mouse input. A derived form supplies its picture by calling
 * SelectBitmap. That method selects a GDI copy of a 32-bit ARGB bitmap into a memory device
 * context and hands it to UpdateLayeredWindow at the form's current position.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Common.Client.Windows;

namespace RemoteSupport.Forms
{
	public class PerPixelAlphaForm : Form
	{
		public PerPixelAlphaForm()
		{
			FormBorderStyle = FormBorderStyle.None; // Removing window borders.
			ShowInTaskbar = false; // If TRUE it will appear as a standalone program.
			TopMost = true;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				// The designer gets a normal window; the layered, click-through styles apply only
				// at run time.
				if (!DesignMode)
				{
					cp.ExStyle |= (int)(WindowStyle.WS_EX_LAYERED | // Required for transparency.
										WindowStyle.WS_EX_TRANSPARENT); // Let mouse clicks pass through the form.
				}

				return cp;
			}
		}

		/// <summary>
		/// Select the bitmap that will be used to set the transparency of the form.
		/// </summary>
		public void SelectBitmap(Bitmap bitmap, int opacity = 255)
		{
			// Only 32bpp ARGB carries the alpha channel that AC_SRC_ALPHA blending reads. Other
			// formats throw before any handle is acquired.
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
			{
				throw new ApplicationException("The bitmap must be 32bpp with alpha-channel.");
			}

			IntPtr screenDc = NativeMethods.GetDC(IntPtr.Zero);
			IntPtr memDc = NativeMethods.CreateCompatibleDC(screenDc);
			IntPtr oldBitmap = IntPtr.Zero;
			IntPtr hBitmap = IntPtr.Zero;

			try
			{
				// This GDI copy must be deselected and deleted in finally, with the previous
				// object restored first.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = NativeMethods.SelectObject(memDc, hBitmap);

				var size = new NativeMethods.SIZE(bitmap.Width, bitmap.Height);
				var pointSource = new NativeMethods.POINT(0, 0);
				var topPos = new NativeMethods.POINT(Left, Top);

				// Opacity multiplies every pixel's own alpha. A value of 255 keeps it unchanged,
				// while 150 gives about 59%.
				var blend = new NativeMethods.BLENDFUNCTION
				{
					BlendOp = NativeMethods.AC_SRC_OVER,
					BlendFlags = 0,
					SourceConstantAlpha = (byte)opacity,
					AlphaFormat = NativeMethods.AC_SRC_ALPHA
				};

				// topPos is the form's current screen position, so the bitmap is drawn where the
				// form already sits.
				NativeMethods.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, NativeMethods.ULW_ALPHA);
			}
			finally
			{
				NativeMethods.ReleaseDC(IntPtr.Zero, screenDc);

				if (hBitmap != IntPtr.Zero)
				{
					NativeMethods.SelectObject(memDc, oldBitmap);
					NativeMethods.DeleteObject(hBitmap);
				}

				NativeMethods.DeleteDC(memDc);
			}
		}
	}
}

/*
 * Displays a borderless, click-through heads-up panel in the lower right corner of the primary
 * screen. It shows latency, frame count, relay address and bytes downloaded and uploaded. Other
 * code writes the internal fields. A one-second timer, enabled in the constructor, redraws the
 * whole panel from their current values into a bitmap sized once for the screen DPI, then pushes
 * it with SelectBitmap. A value changed between ticks appears at the next tick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Interfaces;

namespace RemoteSupport.Forms
{
	public class OverlayForm : PerPixelAlphaForm
	{
		private readonly IContainer components;
		private readonly Timer timerRefreshHud;
		private readonly Bitmap image;

		/// <summary>
		/// These fields are read on every timer tick, so a new value shows within about a second.
		/// </summary>
		internal double LastLatencyInMs;
		internal string RelayAddress;
		internal int NbFrames;
		/// <summary>
		/// This must not be null, because every tick reads its downloaded and uploaded byte counts.
		/// </summary>
		internal IUploadDownloadInfo UploadDownloadInfo;

		public OverlayForm(IUploadDownloadInfo uploadDownloadInfo)
		{
			components = new Container();

			timerRefreshHud = new Timer
			{
				Enabled = true,
				Interval = 1000 // 1 second
			};

			timerRefreshHud.Tick += TimerRefreshHud_Tick;

			UploadDownloadInfo = uploadDownloadInfo;

			// Size and position.
			StartPosition = FormStartPosition.Manual;
			using (Graphics graphics = CreateGraphics())
			{
				// Adapt to DPI scale.
				float scaleFactor = graphics.DpiX / 96;

				// At 144 DPI the factor is 1.5, giving a 600x300 panel. At 96 DPI it stays
				// 400x200.
				Size = new Size((int)Math.Ceiling(400 * scaleFactor), (int)Math.Ceiling(200 * scaleFactor));

				// Lower right corner.
				Location = new Point(Screen.PrimaryScreen.Bounds.Width - Width,
									 Screen.PrimaryScreen.Bounds.Height - Height);
			}

			// The bitmap is created after Size is set so that it matches the window. It is reused
			// and fully redrawn on each tick.
			image = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
		}

		private void TimerRefreshHud_Tick(object sender, EventArgs e)
		{
			using (Graphics graphics = Graphics.FromImage(image))
			{
				// To erase the previous text.
				graphics.Clear(Color.White);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

				string unit = Lang.Translate("V3", "MillisecondsUnit");

				// Latency is formatted with one decimal, so 12.345 shows as 12.3 followed by the
				// translated unit.
				string hudText = string.Format("{0}: {1:0.0}{2}", Lang.Translate("V3", "Latency"), LastLatencyInMs, unit) + Environment.NewLine
								 + string.Format("{0}:{1}", Lang.Translate("V3", "Fps"), NbFrames) + Environment.NewLine
								 + Lang.Translate("V3", "RelayUsed") + ": " + RelayAddress + Environment.NewLine
								 + Lang.Translate("V3", "DataDownloaded") + ": " + ConvertHelper.ConvertNbBytesIntoReadableString(UploadDownloadInfo.NbBytesDownloaded) + Environment.NewLine
								 + Lang.Translate("V3", "DataUploaded") + ": " + ConvertHelper.ConvertNbBytesIntoReadableString(UploadDownloadInfo.NbBytesUploaded);

				using (Font hudFont = new Font(Font.FontFamily, 18, FontStyle.Bold))
					graphics.DrawString(hudText, hudFont, Brushes.Green, ClientRectangle, StringFormat.GenericDefault);

				// An opacity of 150 out of 255 makes the whole panel, including its white
				// background, about 59% opaque.
				SelectBitmap(image, 150);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			if (disposing && timerRefreshHud != null)
			{
				timerRefreshHud.Dispose();
			}

			if (disposing && image != null)
			{
				image.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}

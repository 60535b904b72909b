/*
 * Runs the sharing side of a session: a small window at the top right of the primary screen with
 * participants and chat, while a background thread streams the screen. On Load it sizes
 * VideoSettings from the screen, sends this computer's info built from the template file, then
 * starts CaptureLoop. Closing the form clears the volatile capturing flag, which ends the loop at
 * its next check. UpdateParticipants, DisplayChatMessage and ShowBlockInput touch controls
 * directly, so they need to be called on the UI thread.
 */
using Common.Client;
using Common.Client.Messages;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Windows.Extensions;
using Common.Client.Windows.Helpers;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// Open while viewers are in this computer's room: lists the participants, carries the chat,
    /// and sends the screen to the viewers.
    /// </summary>
    public class SharerForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger("SharerForm");
        /// <summary>
        /// Looked up once: the first installed encoder whose format is JPEG; First throws if there
        /// is none.
        /// </summary>
        private static readonly ImageCodecInfo JpegEncoder = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);

        private readonly NetworkManager networkManager;
        private readonly string username;
        private Thread captureThread;
        /// <summary>
        /// Volatile because the UI thread clears it while the capture thread reads it on each pass.
        /// </summary>
        private volatile bool capturing;
        private BlockInputForm blockInputForm;

        /// <summary>
        /// Set when the relay said no viewer is left, so closing does not stop the sharing.
        /// </summary>
        internal bool ViewersLeft;

        private TableLayoutPanel tableLayoutPanel;
        private Label labelParticipants;
        private ListBox listBoxParticipants;
        private TextBox textBoxChat;
        private TextBox textBoxMessage;
        private Button buttonSend;
        private Control.RoundButton buttonStop;

        public SharerForm(NetworkManager networkManager, string username)
        {
            this.networkManager = networkManager;
            this.username = username;
            InitializeComponent();
            Text = Product.Name;
            labelParticipants.Text = Lang.Translate("V3", "Participants");
            buttonSend.Text = Lang.Translate("V3", "Send");
            buttonStop.Text = Lang.Translate("V3", "StopSharing");
            buttonStop.BackColor = ArgbColor.MainColor.ToWindowsColor();
        }

        internal void UpdateParticipants(List<string> names)
        {
            // Each call rebinds the list box to the given list, replacing what was shown.
            listBoxParticipants.DataSource = names;
        }

        internal void DisplayChatMessage(string name, string text)
        {
            textBoxChat.AppendText(name + ": " + text + Environment.NewLine);
        }

        internal void ShowBlockInput(bool block)
        {
            // Opens the blocking window only when none is open, so a repeated block request while
            // it is shown does nothing.
            if (block && (blockInputForm == null || blockInputForm.IsDisposed))
            {
                blockInputForm = new BlockInputForm();
                blockInputForm.Show();
            }
            else if (!block)
            {
                // Closing disposes the window, so the next block request creates a new one.
                blockInputForm?.Close();
            }
        }

        /// <summary>
        /// This computer's info: the template's values computed here, sent as ini text.
        /// </summary>
        internal void SendSharerInfo()
        {
            // With no template file, SharerInfo gets an empty string instead.
            string template = File.Exists(RemoteSupport.Controls.ComputerInfoControl.TemplateFilePath) ? File.ReadAllText(RemoteSupport.Controls.ComputerInfoControl.TemplateFilePath) : "";
            var info = new SharerInfo(template, new RegistryHelper());
            var text = new StringBuilder();
            // Rebuilds ini text: a section named OS with the param Version=10 becomes the lines
            // [OS] and Version=10; a null section list sends empty text.
            foreach (SharerInfoSection section in info.sharerInfoSections ?? new List<SharerInfoSection>())
            {
                text.AppendLine("[" + section.Name + "]");
                foreach (KeyValuePair<string, string> param in section.SharerInfoSectionParam)
                    text.AppendLine(param.Key + "=" + param.Value);
            }
            networkManager.SendMessage(new SharerInfoMessage(Common.Client.Messages.SharerInfoMessageType.InitInfo, Guid.Empty, text.ToString()));
        }

        private void SharerForm_Load(object sender, EventArgs e)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // VideoSettings gets the screen size before the first capture, since CaptureScreen
            // scales to its TargetWidth and TargetHeight.
            VideoSettings.Init(screen.Width, screen.Height);
            // Sent before any frame, since the capture thread starts only after this.
            SendSharerInfo();

            capturing = true;
            // As a background thread it does not keep the process alive on its own.
            captureThread = new Thread(CaptureLoop) { IsBackground = true, Name = "Screen capture" };
            captureThread.Start();
        }

        /// <summary>
        /// One JPEG frame of the screen at a time, sized, encoded and paced by VideoSettings; a
        /// failed capture is told once, until a capture succeeds again.
        /// </summary>
        private void CaptureLoop()
        {
            bool cannotCaptureSent = false;
            while (capturing)
            {
                DateTime capturedAt = DateTime.UtcNow;
                try
                {
                    byte[] frame = CaptureScreen();
                    networkManager.SendMessage(new ScreenFrameMessage(frame.Length, capturedAt, frame));
                    // A success re-arms the notice, so the next failure is reported again.
                    cannotCaptureSent = false;
                }
                catch (Exception err)
                {
                    if (!cannotCaptureSent)
                    {
                        log.Error("Cannot capture the screen", err);
                        networkManager.SendMessage(new CannotCaptureSessionMessage());
                        cannotCaptureSent = true;
                    }
                }
                // Pacing: at a Framerate of 10 each frame gets 100 ms; one that took 30 ms to
                // capture and send leaves a 70 ms sleep, one that took over 100 ms starts the next
                // at once. Math.Max keeps a zero framerate from dividing by zero, giving one frame
                // a second.
                int waitMs = 1000 / Math.Max(1, VideoSettings.Framerate) - (int)(DateTime.UtcNow - capturedAt).TotalMilliseconds;
                if (waitMs > 0)
                    Thread.Sleep(waitMs);
            }
        }

        private static byte[] CaptureScreen()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // The screen is copied at full size, then scaled down to the target size.
            using (var screen = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics graphics = Graphics.FromImage(screen))
                    graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                // The Bitmap(Image, int, int) constructor scales the full capture to the target
                // size from VideoSettings.
                using (var frame = new Bitmap(screen, VideoSettings.TargetWidth, VideoSettings.TargetHeight))
                using (var stream = new MemoryStream())
                using (var parameters = new EncoderParameters(1))
                {
                    // The JPEG quality parameter takes a long, from 0 to 100.
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)VideoSettings.EncodingVideoQuality);
                    frame.Save(stream, JpegEncoder, parameters);
                    return stream.ToArray();
                }
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Empty messages are neither sent nor shown.
            if (string.IsNullOrEmpty(textBoxMessage.Text))
                return;
            networkManager.SendMessage(new ChatMessage(username, textBoxMessage.Text));
            // The sender's own line is added locally right after sending.
            DisplayChatMessage(username, textBoxMessage.Text);
            textBoxMessage.Clear();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SharerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Ends the capture loop at its next check; the thread is not joined, so a frame
            // already in progress may still be sent.
            capturing = false;
            blockInputForm?.Close();
        }

        private void InitializeComponent()
        {
            tableLayoutPanel = new TableLayoutPanel();
            labelParticipants = new Label();
            listBoxParticipants = new ListBox();
            textBoxChat = new TextBox();
            textBoxMessage = new TextBox();
            buttonSend = new Button();
            buttonStop = new Control.RoundButton();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 2;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel.Controls.Add(labelParticipants, 0, 0);
            tableLayoutPanel.Controls.Add(listBoxParticipants, 0, 1);
            tableLayoutPanel.Controls.Add(textBoxChat, 0, 2);
            tableLayoutPanel.Controls.Add(textBoxMessage, 0, 3);
            tableLayoutPanel.Controls.Add(buttonSend, 1, 3);
            tableLayoutPanel.Controls.Add(buttonStop, 0, 4);
            tableLayoutPanel.SetColumnSpan(labelParticipants, 2);
            tableLayoutPanel.SetColumnSpan(listBoxParticipants, 2);
            tableLayoutPanel.SetColumnSpan(textBoxChat, 2);
            tableLayoutPanel.SetColumnSpan(buttonStop, 2);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.Padding = new Padding(10);
            tableLayoutPanel.RowCount = 5;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // labelParticipants
            // 
            labelParticipants.AutoSize = true;
            labelParticipants.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            labelParticipants.Name = "labelParticipants";
            // 
            // listBoxParticipants
            // 
            listBoxParticipants.Dock = DockStyle.Fill;
            listBoxParticipants.Name = "listBoxParticipants";
            // 
            // textBoxChat
            // 
            textBoxChat.Dock = DockStyle.Fill;
            textBoxChat.Multiline = true;
            textBoxChat.Name = "textBoxChat";
            textBoxChat.ReadOnly = true;
            textBoxChat.ScrollBars = ScrollBars.Vertical;
            // 
            // textBoxMessage
            // 
            textBoxMessage.Dock = DockStyle.Fill;
            textBoxMessage.Name = "textBoxMessage";
            // 
            // buttonSend
            // 
            buttonSend.AutoSize = true;
            buttonSend.Name = "buttonSend";
            buttonSend.Click += buttonSend_Click;
            // 
            // buttonStop
            // 
            buttonStop.BorderRadius = 10;
            buttonStop.Dock = DockStyle.Fill;
            buttonStop.FlatAppearance.BorderSize = 0;
            buttonStop.FlatStyle = FlatStyle.Flat;
            buttonStop.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            buttonStop.ForeColor = Color.White;
            buttonStop.Margin = new Padding(3, 10, 3, 3);
            buttonStop.Name = "buttonStop";
            buttonStop.Size = new Size(300, 40);
            buttonStop.UseVisualStyleBackColor = false;
            buttonStop.Click += buttonStop_Click;
            // 
            // SharerForm
            // 
            AcceptButton = buttonSend;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(340, 420);
            Controls.Add(tableLayoutPanel);
            Font = new Font("Segoe UI", 9.75F);
            Name = "SharerForm";
            StartPosition = FormStartPosition.Manual;
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - 360, Screen.PrimaryScreen.WorkingArea.Top + 20);
            Load += SharerForm_Load;
            FormClosed += SharerForm_FormClosed;
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}

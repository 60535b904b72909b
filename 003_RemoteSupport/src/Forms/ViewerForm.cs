/*
 * Runs the viewing side of a session. The constructor builds a viewer ConnectionInfo from the
 * relay answer, partner id, password and user info; Load restores the window's last place,
 * connects a NetworkManager off the UI thread, then starts the latency offset updates. Messages
 * arrive on the relay listener thread in ProcessMessage and reach controls only through
 * BeginInvoke; frames pass through the pendingFrame slot so that a slow UI shows only the newest
 * one. Closing saves the window's place as shares of the working area, closes the overlay and
 * disconnects.
 */
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Interfaces;
using Common.Client.Messages;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Windows.Helpers;
using log4net;
using RemoteSupport.Controls;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// Views a partner's screen through the relay: the frames, the partner's computer info, the
    /// chat, the relay's notices in the status line, and the session's commands.
    /// </summary>
    public class ViewerForm : Form, IProcessMessage, IDisplayChatMessage, IDisplayStatusMessage
    {
        private static readonly ILog log = LogManager.GetLogger("ViewerForm");

        private readonly ConnectionInfo info;
        /// <summary>
        /// Turns each frame's send time into a latency and can pick a new video quality from it.
        /// </summary>
        private readonly Latency latency = new Latency();
        private NetworkManager networkManager;
        private OverlayForm overlayForm;
        // The latest decoded frame that the UI thread has not shown yet.
        private Image pendingFrame;
        /// <summary>
        /// Frames decoded so far; raised on the listener thread, read on the UI thread by the
        /// timer.
        /// </summary>
        private int nbFrames;
        /// <summary>
        /// The count at the previous tick, so the difference gives the frames of the last second.
        /// </summary>
        private int nbFramesAtLastTick;
        private double lastLatencyInMs;
        /// <summary>
        /// Flipped on each click of the block button; decides which command goes next.
        /// </summary>
        private bool isInputBlocked;
        // The status shows a notice that the next frame makes obsolete.
        private bool statusWaitsForFrame;

        private TableLayoutPanel tableLayoutPanel;
        private FlowLayoutPanel flowLayoutPanelCommands;
        private Button buttonSendFile;
        private Button buttonBlockInput;
        private Button buttonStatistics;
        private PictureBox pictureBoxScreen;
        private SystemInfoControl systemInfoControl;
        private TextBox textBoxChat;
        private TextBox textBoxMessage;
        private Button buttonSend;
        private Label labelStatus;
        private System.Windows.Forms.Timer timerStatistics;

        public ViewerForm(GetComputerResponse relay, string partnerId, string password)
        {
            InitializeComponent();
            // Without user info the user id is 0; Username is set only from a non-empty display
            // name, otherwise ConnectionInfo keeps its own value.
            info = new ConnectionInfo()
            {
                Role = ConnectionInfo.ConnectionRole.Viewer,
                RelayHostname = relay.RelayAddress,
                Port = relay.RelayPort,
                RoomId = partnerId,
                Password = password,
                UserId = UserClient.userInfo?.UserId ?? 0
            };
            if (!string.IsNullOrEmpty(UserClient.userInfo?.DisplayName))
                info.Username = UserClient.userInfo.DisplayName;

            Text = Product.Name + " - " + partnerId;
            buttonSendFile.Text = Lang.Translate("V3", "SendFile");
            buttonBlockInput.Text = Lang.Translate("V3", "BlockInput");
            buttonStatistics.Text = Lang.Translate("V3", "Statistics");
            buttonSend.Text = Lang.Translate("V3", "Send");
        }

        private async void ViewerForm_Load(object sender, EventArgs e)
        {
            RestorePlace();
            // The form handles messages, chat and status itself; the upload helper gets the
            // Downloads folder path.
            networkManager = new NetworkManager(info, this, new FileUploadHelper(KnownFolders.GetPath(KnownFolder.Downloads)), null, this, this);
            try
            {
                // Connect runs on a pool thread so the window stays responsive; its exception
                // comes back through the await.
                await Task.Run(() => networkManager.Connect());
            }
            catch (Exception err)
            {
                log.Error("Cannot connect to the relay server " + info.RelayHostname + ":" + info.Port, err);
                // The notice is shown as one a frame would clear, but after Disconnect no frame
                // comes, so it stays.
                networkManager.Disconnect();
                DisplayStatusMessage(Lang.Translate("V3", "CannotConnectToServer"));
                return;
            }
            // Latency starts tracking the clock offset only after a successful connection.
            await Task.Run(() => latency.StartUpdatingOffset());
        }

        /// <summary>
        /// Runs on the relay listener thread.
        /// </summary>
        public void ProcessMessage(GenericMessage message)
        {
            // Message types not listed here are ignored.
            switch (message)
            {
                case ScreenFrameMessage frame:
                    ReceiveFrame(frame);
                    break;
                // Only the initial info is shown; SharerInfo messages of other types match no
                // case.
                case SharerInfoMessage sharerInfoMessage when sharerInfoMessage.SharerInfoMessageType == Common.Client.Messages.SharerInfoMessageType.InitInfo:
                    var sharerInfo = new SharerInfo(sharerInfoMessage.SharerInfo);
                    // A null section list leaves the panel as it was.
                    if (sharerInfo.sharerInfoSections != null)
                        BeginInvoke(new Action(() => systemInfoControl.DisplayInfo(sharerInfo)));
                    break;
                case ChatMessage chatMessage:
                    DisplayChatMessage(chatMessage.Username, chatMessage.Text);
                    break;
                // Refusal and end of session keep their notice and disconnect; session switch and
                // capture failure notices are cleared by the next shown frame.
                case CannotConnectMessage cannotConnectMessage:
                    StopWithStatus(cannotConnectMessage.GetTextReason());
                    break;
                case SharerHasLeftMessage sharerHasLeftMessage:
                    StopWithStatus(sharerHasLeftMessage.GetText());
                    break;
                case SharerSessionSwitchMessage sharerSessionSwitchMessage:
                    DisplayStatusMessage(sharerSessionSwitchMessage.GetTextReason());
                    break;
                case CannotCaptureSessionMessage cannotCaptureSessionMessage:
                    DisplayStatusMessage(cannotCaptureSessionMessage.GetText());
                    break;
                case LicenseIsTrialMessage licenseIsTrialMessage:
                    // The trial notice does not wait for a frame, so it stays until another status
                    // replaces it; %DAYS% becomes the days left, such as 7.
                    BeginInvoke(new Action(() => SetStatus(Lang.Translate("V3", "TrialDaysLeft").Replace("%DAYS%", licenseIsTrialMessage.TrialDaysLeft.ToString()), false)));
                    break;
            }
        }

        /// <summary>
        /// Decodes and counts the frame and measures its latency here; the UI thread shows only the
        /// latest frame when it gets to it. In automatic quality the sharer is told a new quality.
        /// </summary>
        private void ReceiveFrame(ScreenFrameMessage frame)
        {
            // Taken on arrival, before the frame is decoded.
            double latencyInMs = latency.GetLatency(frame.SentTime);
            Image image;
            // Only the first FrameLength bytes of Data hold the frame; the decoded image is copied
            // into a new Bitmap so it no longer needs the stream disposed here.
            using (var stream = new MemoryStream(frame.Data, 0, frame.FrameLength))
            using (Image decoded = Image.FromStream(stream))
                image = new Bitmap(decoded);
            // Interlocked because the timer reads this count from the UI thread.
            Interlocked.Increment(ref nbFrames);
            lastLatencyInMs = latencyInMs;

            if (latency.TryUpdateVideoQuality(out VideoQualityMessage.VideoQuality quality))
                networkManager.SendMessage(new VideoQualityMessage(quality));

            // Puts the new frame in the slot. If an older one was still waiting, the UI never
            // showed it, so it is disposed and the call already queued shows the new one; if the
            // slot was empty, a call is queued. Frames A, B and C arriving before the UI runs: A
            // queues the call, B disposes A, C disposes B, and the call shows C.
            Image skipped = Interlocked.Exchange(ref pendingFrame, image);
            if (skipped != null)
                skipped.Dispose();
            else
                BeginInvoke(new Action(ShowPendingFrame));
        }

        private void ShowPendingFrame()
        {
            // Empties the slot, so the next frame queues a fresh call.
            Image image = Interlocked.Exchange(ref pendingFrame, null);
            // A call queued before closing must not touch the disposed picture box.
            if (image == null || IsDisposed)
                return;
            Image previous = pictureBoxScreen.Image;
            pictureBoxScreen.Image = image;
            // The old frame is disposed only after the box points at the new one, so it is never
            // drawn after disposal.
            previous?.Dispose();
            // A relay notice is obsolete once frames show again.
            if (statusWaitsForFrame)
                SetStatus("", false);
        }

        public void DisplayChatMessage(string username, string text, bool isBold = false)
        {
            // Called from the listener thread, so the text is added on the UI thread.
            BeginInvoke(new Action(() => textBoxChat.AppendText(username + ": " + text + Environment.NewLine)));
        }

        public void DisplayStatusMessage(string text, ArgbColor color = null)
        {
            // Such notices are cleared by the next shown frame.
            BeginInvoke(new Action(() => SetStatus(text, true)));
        }

        private void SetStatus(string text, bool waitsForFrame)
        {
            labelStatus.Text = text;
            // Tells ShowPendingFrame whether to clear this text.
            statusWaitsForFrame = waitsForFrame;
        }

        /// <summary>
        /// The relay ended or refused the session: the notice stays, the connection is closed.
        /// </summary>
        private void StopWithStatus(string text)
        {
            // Both steps run on the UI thread in this order, so the notice is set before the
            // connection closes.
            BeginInvoke(new Action(() =>
            {
                SetStatus(text, false);
                networkManager.Disconnect();
            }));
        }

        internal async Task SendFileAsync(string filePath)
        {
            // The upload runs on a pool thread; called from the UI thread, the rest resumes there,
            // where the chat box can be changed.
            await Task.Run(() => networkManager.fileUploadHelper.SendFile(networkManager, filePath));
            // A session the relay ended or refused is disconnected, and its messages are dropped.
            if (networkManager.Client != null)
                textBoxChat.AppendText(Lang.Translate("V1", "System") + ": " + Lang.Translate("V3", "FileSent").Replace("%FILENAME%", Path.GetFileName(filePath)) + Environment.NewLine);
        }

        private async void buttonSendFile_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                // Cancelling the dialog sends nothing.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                await SendFileAsync(dialog.FileName);
            }
        }

        private void buttonBlockInput_Click(object sender, EventArgs e)
        {
            // The state flips before sending, so the button then offers the opposite of the
            // command just sent.
            isInputBlocked = !isInputBlocked;
            networkManager.SendMessage(new SendCommandMessage(isInputBlocked ? CommandName.BlockInput : CommandName.UnblockInput));
            buttonBlockInput.Text = Lang.Translate("V3", isInputBlocked ? "UnblockInput" : "BlockInput");
        }

        private void buttonStatistics_Click(object sender, EventArgs e)
        {
            if (overlayForm == null || overlayForm.IsDisposed)
            {
                // The first click opens the overlay, the next closes it; a closed overlay is
                // disposed, so a later click makes a new one.
                overlayForm = new OverlayForm(networkManager) { RelayAddress = info.RelayHostname + ":" + info.Port };
                overlayForm.Show();
            }
            else
            {
                overlayForm.Close();
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Empty messages are ignored; the own line is added locally after sending.
            if (string.IsNullOrEmpty(textBoxMessage.Text))
                return;
            networkManager.SendMessage(new ChatMessage(info.Username, textBoxMessage.Text));
            textBoxChat.AppendText(info.Username + ": " + textBoxMessage.Text + Environment.NewLine);
            textBoxMessage.Clear();
        }

        /// <summary>
        /// Each second the overlay gets the frames of the last second and the latest latency.
        /// </summary>
        private void timerStatistics_Tick(object sender, EventArgs e)
        {
            // Read once so the shown count and the stored baseline match: 250 frames now and 220
            // at the last tick give 30 for the last second.
            int frames = nbFrames;
            if (overlayForm != null && !overlayForm.IsDisposed)
            {
                overlayForm.NbFrames = frames - nbFramesAtLastTick;
                overlayForm.LastLatencyInMs = lastLatencyInMs;
            }
            // The baseline moves on even with no overlay open, so an overlay opened later shows
            // only the latest second.
            nbFramesAtLastTick = frames;
        }

        /// <summary>
        /// Size and place are kept as shares of the working area, so they fit another screen.
        /// </summary>
        private void RestorePlace()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Without positive size ratios and non-negative location ratios the form keeps its
            // centered start.
            if (GlobalSettings.LastViewerWidthRatio > 0 && GlobalSettings.LastViewerHeightRatio > 0
                && GlobalSettings.LastViewerLocationXRatio >= 0 && GlobalSettings.LastViewerLocationYRatio >= 0)
            {
                StartPosition = FormStartPosition.Manual;
                // A 1920×1040 working area with location ratios 0.1 and 0.05 and size ratios 0.5
                // and 0.6 gives a 960×624 window at 192, 52 from the area's top left.
                Bounds = new Rectangle(area.Left + (int)(GlobalSettings.LastViewerLocationXRatio * area.Width), area.Top + (int)(GlobalSettings.LastViewerLocationYRatio * area.Height),
                    (int)(GlobalSettings.LastViewerWidthRatio * area.Width), (int)(GlobalSettings.LastViewerHeightRatio * area.Height));
            }
        }

        private void ViewerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a normal window saves its place; otherwise the earlier ratios stay.
            if (WindowState == FormWindowState.Normal)
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                // A left edge 192 px into a 1920 px wide area is saved as 0.1.
                GlobalSettings.LastViewerLocationXRatio = (Left - area.Left) / (float)area.Width;
                GlobalSettings.LastViewerLocationYRatio = (Top - area.Top) / (float)area.Height;
                GlobalSettings.LastViewerWidthRatio = Width / (float)area.Width;
                GlobalSettings.LastViewerHeightRatio = Height / (float)area.Height;
            }
            // The null check on networkManager covers a form closed before Load created it.
            timerStatistics.Stop();
            overlayForm?.Close();
            networkManager?.Disconnect();
        }

        private void InitializeComponent()
        {
            tableLayoutPanel = new TableLayoutPanel();
            flowLayoutPanelCommands = new FlowLayoutPanel();
            buttonSendFile = new Button();
            buttonBlockInput = new Button();
            buttonStatistics = new Button();
            pictureBoxScreen = new PictureBox();
            systemInfoControl = new SystemInfoControl();
            textBoxChat = new TextBox();
            textBoxMessage = new TextBox();
            buttonSend = new Button();
            labelStatus = new Label();
            timerStatistics = new System.Windows.Forms.Timer();
            tableLayoutPanel.SuspendLayout();
            flowLayoutPanelCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxScreen).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 3;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel.Controls.Add(flowLayoutPanelCommands, 0, 0);
            tableLayoutPanel.Controls.Add(pictureBoxScreen, 0, 1);
            tableLayoutPanel.Controls.Add(systemInfoControl, 1, 1);
            tableLayoutPanel.Controls.Add(textBoxChat, 1, 2);
            tableLayoutPanel.Controls.Add(textBoxMessage, 1, 3);
            tableLayoutPanel.Controls.Add(buttonSend, 2, 3);
            tableLayoutPanel.Controls.Add(labelStatus, 0, 4);
            tableLayoutPanel.SetColumnSpan(flowLayoutPanelCommands, 3);
            tableLayoutPanel.SetRowSpan(pictureBoxScreen, 3);
            tableLayoutPanel.SetColumnSpan(systemInfoControl, 2);
            tableLayoutPanel.SetColumnSpan(textBoxChat, 2);
            tableLayoutPanel.SetColumnSpan(labelStatus, 3);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 5;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // flowLayoutPanelCommands
            // 
            flowLayoutPanelCommands.AutoSize = true;
            flowLayoutPanelCommands.Controls.Add(buttonSendFile);
            flowLayoutPanelCommands.Controls.Add(buttonBlockInput);
            flowLayoutPanelCommands.Controls.Add(buttonStatistics);
            flowLayoutPanelCommands.Name = "flowLayoutPanelCommands";
            // 
            // buttonSendFile
            // 
            buttonSendFile.AutoSize = true;
            buttonSendFile.Name = "buttonSendFile";
            buttonSendFile.Click += buttonSendFile_Click;
            // 
            // buttonBlockInput
            // 
            buttonBlockInput.AutoSize = true;
            buttonBlockInput.Name = "buttonBlockInput";
            buttonBlockInput.Click += buttonBlockInput_Click;
            // 
            // buttonStatistics
            // 
            buttonStatistics.AutoSize = true;
            buttonStatistics.Name = "buttonStatistics";
            buttonStatistics.Click += buttonStatistics_Click;
            // 
            // pictureBoxScreen
            // 
            pictureBoxScreen.BackColor = Color.Black;
            pictureBoxScreen.Dock = DockStyle.Fill;
            pictureBoxScreen.Name = "pictureBoxScreen";
            pictureBoxScreen.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // systemInfoControl
            // 
            systemInfoControl.Dock = DockStyle.Fill;
            systemInfoControl.Name = "systemInfoControl";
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
            // labelStatus
            // 
            labelStatus.AutoSize = true;
            labelStatus.Margin = new Padding(3, 6, 3, 6);
            labelStatus.Name = "labelStatus";
            // 
            // timerStatistics
            // 
            timerStatistics.Enabled = true;
            timerStatistics.Interval = 1000;
            timerStatistics.Tick += timerStatistics_Tick;
            // 
            // ViewerForm
            // 
            AcceptButton = buttonSend;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(900, 600);
            Controls.Add(tableLayoutPanel);
            Font = new Font("Segoe UI", 9.75F);
            Name = "ViewerForm";
            StartPosition = FormStartPosition.CenterScreen;
            Load += ViewerForm_Load;
            FormClosing += ViewerForm_FormClosing;
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            flowLayoutPanelCommands.ResumeLayout(false);
            flowLayoutPanelCommands.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxScreen).EndInit();
            ResumeLayout(false);
        }
    }
}

/*
 * Runs the sharing side of a remote-support session. When loaded outside preview mode, it asks the
 * server for this computer's record, retrying every 5 seconds. It then builds a NetworkManager and
 * connects it to the relay, retrying the same way. A one-second timer then polls the connection
 * and shows the status on the hosting form. Relay messages arrive on the listener thread through
 * ProcessMessage. Work that touches controls is posted to the UI thread with BeginInvoke. A join
 * notice opens SharerForm, and closing that form by hand leaves the room and, after 2 seconds,
 * joins it again. A relay refusal disconnects for good.
 */
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Interfaces;
using Common.Client.Messages;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Helpers;
using Common.Client.Windows.Extensions;
using Common.Client.Windows.Helpers;
using log4net;
using RemoteSupport.Forms;
using RemoteSupport.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RemoteSupport
{
    /// <summary>
    /// Shows this computer's remote-support ID and password, and keeps this computer connected to
    /// the relay as the sharer of the room named by that ID, so that a partner can join it.
    /// </summary>
    public class SharerControl : UserControl, IRefreshTranslatedTexts, IProcessMessage, IDisplayChatMessage, IDisplayStatusMessage
    {
        private static readonly ILog log = LogManager.GetLogger("SharerControl");
        // Wait between two attempts to reach the server or the relay.
        private const int RetryDelayMs = 5000;
        // Wait before sharing again after the user stopped, so that the viewers have left.
        private const int RestartDelayMs = 2000;

        /// <summary>
        /// In preview mode no server or relay call is made, and the status stays at its initial
        /// value.
        /// </summary>
        private readonly bool previewMode;
        private readonly ConnectionInfo connectionInfo;
        /// <summary>
        /// Built once in StartSharingAsync and reused by every later reconnection; null until then,
        /// which the null checks below allow for.
        /// </summary>
        private NetworkManager networkManager;
        private SharerForm sharerForm;
        /// <summary>
        /// The room actually joined: either the given connectionInfo or the one built from the
        /// server record.
        /// </summary>
        private ConnectionInfo sharingInfo;
        private string subtitle;
        /// <summary>
        /// The status is a translation key pair, so it can be translated again when the language
        /// changes.
        /// </summary>
        private KeyValuePair<string, string> status = new KeyValuePair<string, string>("V3", "Connecting");
        private Image statusImage = Properties.Resources.orange_circle;
        // The relay's refusal of this sharer; its reason is shown in place of the status.
        private CannotConnectMessage refusal;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Label labelSubtitle;
        private Label labelIdTitle;
        private Label labelId;
        private Label labelPasswordTitle;
        private Label labelPassword;
        private Timer timerConnectionState;

        /// <param name="previewMode">Shows the panel only, without connecting (customization preview).</param>
        /// <param name="connectionInfo">The room to share in, from a share-unattended link; null for this computer's own room.</param>
        public SharerControl(bool previewMode, ConnectionInfo connectionInfo)
        {
            this.previewMode = previewMode;
            this.connectionInfo = connectionInfo;
            InitializeComponent();
        }

        public void RefreshTranslatedTexts()
        {
            labelIdTitle.Text = Lang.Translate("V3", "YourId");
            labelPasswordTitle.Text = Lang.Translate("V3", "Password");
            // The subtitle comes from the first non-empty of three sources: the text given to
            // updateSubtitle, the customized Product.Subtitle, then the translated default.
            labelSubtitle.Text = !string.IsNullOrEmpty(subtitle) ? subtitle
                : !string.IsNullOrEmpty(Product.Subtitle) ? Product.Subtitle
                : Lang.Translate("V3", "SharerSubtitle");
        }

        internal void RefreshColors(ArgbColor color)
        {
            labelId.ForeColor = labelPassword.ForeColor = color.ToWindowsColor();
        }

        internal void updateSubtitle(string subtitle)
        {
            this.subtitle = subtitle;
            RefreshTranslatedTexts();
        }

        /// <summary>
        /// A null, disposed or hidden form all count as closed, so a new SharerForm is created on
        /// the next join.
        /// </summary>
        internal bool isSharerFormOpen()
        {
            return sharerForm != null && !sharerForm.IsDisposed && sharerForm.Visible;
        }

        internal void CloseSharerForm()
        {
            if (isSharerFormOpen())
                sharerForm.Close();
        }

        private void SharerControl_Load(object sender, EventArgs e)
        {
            // The ID cached in SharerCredentials is shown at once, with "-" until the server has
            // supplied one.
            labelId.Text = string.IsNullOrEmpty(SharerCredentials.MyRemoteSupportId) ? "-" : SharerCredentials.MyRemoteSupportId;
            labelPassword.Text = SharerCredentials.MyPassword;
            RefreshTranslatedTexts();

            if (!previewMode)
                StartSharingAsync();
        }

        /// <summary>
        /// Asks the server for this computer's ID and relay, then connects to the relay as sharer.
        /// Each step is retried until it succeeds or the control is closed; the relay connection
        /// is then kept by the NetworkManager, which reconnects by itself.
        /// </summary>
        private async void StartSharingAsync()
        {
            SetStatus("Connecting", Properties.Resources.orange_circle);

            GetComputerResponse computer;
            // A null record and one without an ID are both retried. IsDisposed is checked after
            // each wait, so closing the control ends the loop. Example: with the server down for
            // 12 seconds, the tries at about 0, 5 and 10 seconds fail and the one at 15 seconds
            // succeeds.
            while ((computer = await UserClient.GetCurrentComputerAsync()) == null || string.IsNullOrEmpty(computer.RemoteSupportId))
            {
                SetStatus("CannotConnectToServer", Properties.Resources.red_circle);
                await Task.Delay(RetryDelayMs);
                if (IsDisposed) return;
            }

            // The ID is stored in the shared SharerCredentials so that later loads show it before
            // the server answers.
            SharerCredentials.MyRemoteSupportId = computer.RemoteSupportId;
            labelId.Text = computer.RemoteSupportId;

            // A given connectionInfo is used as is; otherwise this computer shares in the room
            // named by its own ID on the relay from the server record.
            ConnectionInfo info = connectionInfo ?? new ConnectionInfo()
            {
                Role = ConnectionInfo.ConnectionRole.Sharer,
                RelayHostname = computer.RelayAddress,
                Port = computer.RelayPort,
                RoomId = computer.RemoteSupportId
            };
            sharingInfo = info;
            networkManager = new NetworkManager(info, this, new FileUploadHelper(KnownFolders.GetPath(KnownFolder.Downloads)), null, this, this);
            await ConnectToRelayAsync();
        }

        private async Task ConnectToRelayAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    // Connect runs on the thread pool so the UI thread stays responsive during the
                    // attempt, and the await returns to the UI thread.
                    await Task.Run(() => networkManager.Connect());
                    break;
                }
                catch (Exception err)
                {
                    log.Error("Cannot connect to the relay server " + sharingInfo.RelayHostname + ":" + sharingInfo.Port, err);
                    // A failed attempt is disconnected before the retry, so the next Connect
                    // starts from a closed state.
                    networkManager.Disconnect();
                    SetStatus("CannotConnectToServer", Properties.Resources.red_circle);
                    await Task.Delay(RetryDelayMs);
                }
            }
            // The control may have been closed while the connection was being made.
            if (IsDisposed)
            {
                networkManager.Disconnect();
                return;
            }
            // The poll starts only once a connection exists, and the one-second interval is set in
            // InitializeComponent.
            timerConnectionState.Start();
            UpdateConnectionState();
        }

        /// <summary>
        /// The relay's notice that someone joined the room, as ChatMessage translates it.
        /// </summary>
        private static bool IsJoinNotice(ChatMessage message)
        {
            // The translated notice is split at its %USERNAME% placeholder, and the message must
            // start with the text before it and end with the text after it. For example, a
            // template "%USERNAME% joined" gives the parts "" and " joined". A template without
            // exactly one placeholder never matches.
            string[] parts = Lang.Translate("V1", "USERNAMEHasJoinedTheRoom").Split(new[] { "%USERNAME%" }, StringSplitOptions.None);
            return message.Username == Lang.Translate("V1", "System") && parts.Length == 2
                && message.Text.StartsWith(parts[0]) && message.Text.EndsWith(parts[1]);
        }

        /// <summary>
        /// A joining viewer opens the sharer form, or gets this computer's info when it is open.
        /// </summary>
        private void ProcessChatMessage(ChatMessage message)
        {
            if (IsJoinNotice(message))
            {
                if (!isSharerFormOpen())
                {
                    sharerForm = new SharerForm(networkManager, sharingInfo.Username);
                    sharerForm.FormClosed += sharerForm_FormClosed;
                    sharerForm.Show();
                }
                else
                {
                    // A second viewer joining an open session gets this computer's info instead of
                    // a second form.
                    sharerForm.SendSharerInfo();
                }
            }
            // Every chat line is passed on, including the join notice that has just opened the
            // form, so it appears there.
            DisplayChatMessage(message.Username, message.Text);
        }

        /// <summary>
        /// The user stopped sharing: the viewers are told, and this computer joins its room again
        /// so that a partner can join it later.
        /// </summary>
        private async void sharerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A close caused by NoViewerLeftRelayMessage sets ViewersLeft first and keeps the
            // connection; only a close by the user leaves and rejoins the room.
            if (((SharerForm)sender).ViewersLeft || IsDisposed)
                return;
            // The leave message must be sent before Disconnect, while the connection still exists.
            // The timer stops so that its poll does not report the planned disconnection as an
            // error.
            networkManager.SendMessage(new SharerHasLeftMessage());
            networkManager.Disconnect();
            timerConnectionState.Stop();
            SetStatus("Connecting", Properties.Resources.orange_circle);
            await Task.Delay(RestartDelayMs);
            // The control can be disposed during the wait, and then no new connection is made.
            if (!IsDisposed)
                await ConnectToRelayAsync();
        }

        private void timerConnectionState_Tick(object sender, EventArgs e)
        {
            UpdateConnectionState();
        }

        /// <summary>
        /// The NetworkManager drops its client while it reconnects after a lost connection.
        /// </summary>
        private void UpdateConnectionState()
        {
            if (networkManager?.Client != null && networkManager.Client.Connected)
                SetStatus("ReadyToConnect", Properties.Resources.green_circle);
            else
                SetStatus("CannotConnectToServer", Properties.Resources.red_circle);
        }

        private void SetStatus(string key, Image image)
        {
            // All status keys are looked up in the "V3" translation section.
            status = new KeyValuePair<string, string>("V3", key);
            statusImage = image;
            ShowStatus();
        }

        /// <summary>
        /// The status goes to the hosting form, whose texts refresh translates it again from the
        /// label's tag.
        /// </summary>
        private void ShowStatus()
        {
            Label label = null;
            PictureBox pictureBox = null;
            // FindForm is null while the control is not on a form; the status is then only stored
            // and is shown when ParentChanged calls this again.
            Form form = FindForm();
            if (form is LightClientForm lightClientForm)
            {
                label = lightClientForm.labelConnectionStatus;
                pictureBox = lightClientForm.pictureBoxConnectionStatus;
            }
            else if (form is MainForm mainForm)
            {
                label = mainForm.labelConnectionStatus;
                pictureBox = mainForm.pictureBoxConnectionStatus;
            }
            if (label == null)
                return;

            // The tag holds the key pair only while no refusal is shown; with a refusal it is null
            // and the label shows the refusal's own reason.
            label.Tag = refusal == null ? (object)status : null;
            label.Text = refusal?.GetTextReason() ?? Lang.Translate(status.Key, status.Value);
            pictureBox.Image = statusImage;
        }

        private void SharerControl_ParentChanged(object sender, EventArgs e)
        {
            ShowStatus();
        }

        /// <summary>
        /// Runs on the relay listener thread. The relay asks the sharer to check the password a
        /// viewer gave; the answer carries the same UniqueId.
        /// </summary>
        public void ProcessMessage(GenericMessage message)
        {
            // Only requests are answered, never answers, and the comparison is an exact,
            // case-sensitive string match.
            if (message is ValidatePasswordMessage validatePasswordMessage && !validatePasswordMessage.isValidationAnswer)
            {
                bool isValid = SharerCredentials.MyPassword.Equals(validatePasswordMessage.ViewerGivenPassword);
                log.Debug("Viewer password validation: " + (isValid ? "valid" : "invalid"));
                networkManager.SendMessage(new ValidatePasswordMessage(true, isValid, validatePasswordMessage.UniqueId, validatePasswordMessage.ViewerGivenPassword));
            }
            else if (message is VideoQualityMessage videoQualityMessage)
            {
                // Only a setting is changed, so this runs directly on the listener thread without
                // BeginInvoke.
                VideoSettings.EncodingVideoQuality = videoQualityMessage.Quality;
            }
            else if (message is ChatMessage chatMessage)
            {
                // BeginInvoke posts the work to the UI thread without waiting, so the listener
                // thread goes on reading.
                BeginInvoke(new Action(() => ProcessChatMessage(chatMessage)));
            }
            else if (message is GetRoomUsernamesMessage roomUsernamesMessage)
            {
                // The form may not exist yet, and then the list is dropped.
                BeginInvoke(new Action(() => sharerForm?.UpdateParticipants(roomUsernamesMessage.RoomUsernames)));
            }
            else if (message is NoViewerLeftRelayMessage)
            {
                BeginInvoke(new Action(() =>
                {
                    if (!isSharerFormOpen()) return;
                    // The flag is set before Close so that sharerForm_FormClosed skips leaving and
                    // rejoining the room.
                    sharerForm.ViewersLeft = true;
                    sharerForm.Close();
                }));
            }
            else if (message is SendCommandMessage sendCommandMessage
                && (sendCommandMessage.Command == CommandName.BlockInput || sendCommandMessage.Command == CommandName.UnblockInput))
            {
                BeginInvoke(new Action(() => sharerForm?.ShowBlockInput(sendCommandMessage.Command == CommandName.BlockInput)));
            }
            else if (message is CannotConnectMessage cannotConnectMessage)
            {
                // The refused connection is dropped and not retried.
                BeginInvoke(new Action(() =>
                {
                    // The refusal is stored before SetStatus so that ShowStatus already shows its
                    // reason.
                    refusal = cannotConnectMessage;
                    networkManager.Disconnect();
                    timerConnectionState.Stop();
                    SetStatus("CannotConnectToServer", Properties.Resources.red_circle);
                }));
            }
            else
            {
                // Any other message type is only logged.
                log.Debug("Message not handled by the sharer panel: " + message.Type);
            }
        }

        /// <summary>
        /// Chat lines and received files go to the sharer form while it is open.
        /// </summary>
        public void DisplayChatMessage(string username, string text, bool isBold = false)
        {
            log.Debug(username + ": " + text);
            // Calls from the listener thread post themselves to the UI thread. Lines received
            // while no form is open are only logged.
            if (InvokeRequired)
                BeginInvoke(new Action(() => DisplayChatMessage(username, text, isBold)));
            else if (isSharerFormOpen())
                sharerForm.DisplayChatMessage(username, text);
        }

        public void DisplayStatusMessage(string text, ArgbColor color = null)
        {
            // Status messages are only logged and never shown.
            log.Debug(text);
        }

        /// <summary>
        /// Stopping the timer and disconnecting here, together with the IsDisposed checks in the
        /// retry loops, end all work once the control is closed. The timer belongs to components
        /// and is disposed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timerConnectionState.Stop();
                networkManager?.Disconnect();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One column holds five auto-sized rows and a filler row that takes the remaining height.
        /// The timer is created in components so that Dispose releases it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tableLayoutPanel = new TableLayoutPanel();
            labelSubtitle = new Label();
            labelIdTitle = new Label();
            labelId = new Label();
            labelPasswordTitle = new Label();
            labelPassword = new Label();
            timerConnectionState = new Timer(components);
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(labelSubtitle, 0, 0);
            tableLayoutPanel.Controls.Add(labelIdTitle, 0, 1);
            tableLayoutPanel.Controls.Add(labelId, 0, 2);
            tableLayoutPanel.Controls.Add(labelPasswordTitle, 0, 3);
            tableLayoutPanel.Controls.Add(labelPassword, 0, 4);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Margin = new Padding(0);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 6;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Size = new Size(420, 240);
            // 
            // labelSubtitle
            // 
            labelSubtitle.AutoSize = true;
            labelSubtitle.Font = new Font("Segoe UI", 9.75F);
            labelSubtitle.ForeColor = Color.FromArgb(107, 114, 128);
            labelSubtitle.Margin = new Padding(0, 0, 0, 12);
            labelSubtitle.MaximumSize = new Size(400, 0);
            labelSubtitle.Name = "labelSubtitle";
            // 
            // labelIdTitle
            // 
            labelIdTitle.AutoSize = true;
            labelIdTitle.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            labelIdTitle.Margin = new Padding(0);
            labelIdTitle.Name = "labelIdTitle";
            // 
            // labelId
            // 
            labelId.AutoSize = true;
            labelId.Font = new Font("Segoe UI", 20.25F, FontStyle.Bold);
            labelId.ForeColor = Color.FromArgb(254, 129, 58);
            labelId.Margin = new Padding(0, 0, 0, 10);
            labelId.Name = "labelId";
            // 
            // labelPasswordTitle
            // 
            labelPasswordTitle.AutoSize = true;
            labelPasswordTitle.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            labelPasswordTitle.Margin = new Padding(0);
            labelPasswordTitle.Name = "labelPasswordTitle";
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Font = new Font("Segoe UI", 20.25F, FontStyle.Bold);
            labelPassword.ForeColor = Color.FromArgb(254, 129, 58);
            labelPassword.Margin = new Padding(0);
            labelPassword.Name = "labelPassword";
            // 
            // timerConnectionState
            // 
            timerConnectionState.Interval = 1000;
            timerConnectionState.Tick += timerConnectionState_Tick;
            // 
            // SharerControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(tableLayoutPanel);
            Name = "SharerControl";
            Size = new Size(420, 240);
            Load += SharerControl_Load;
            ParentChanged += SharerControl_ParentChanged;
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Client;
using CentralizedAPI.Responses;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Windows.Extensions;
using log4net;
using RemoteSupport.Forms;
using RemoteSupport.Helpers;
using RemoteSupport.Interfaces;

namespace RemoteSupport
{
    /// <summary>
    /// The full client: the home panel (this computer's ID and password, and the partner-connect
    /// panel) or, from the menu, another panel under a header with a back button.
    /// </summary>
    public partial class MainForm : Form, IRefreshTranslatedTexts
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainForm).Name);
        private readonly bool previewMode;
        private readonly CommandLineArguments arguments;
        // The panel shown instead of the home panel, or null.
        private System.Windows.Forms.Control contentControl;

        /// <summary>
        /// No subscription, and this computer's trial period is still running.
        /// </summary>
        internal static bool IsTrial =>
            UserClient.userInfo?.Subscription == null && UserClient.currentComputerInfo != null
            && DateTime.UtcNow < UserClient.currentComputerInfo.TrialStartedAt.ToUniversalTime().AddDays(Product.TrialDurationDays);

        /// <param name="arguments">The program's arguments (null in preview).</param>
        /// <param name="previewMode">The customization preview: no sign-in, no sharing, no menu.</param>
        public MainForm(CommandLineArguments arguments, bool previewMode)
        {
            InitializeComponent();
            HighDpiHelper.AdjustButtonImageDpiScale(buttonBack);

            this.arguments = arguments;
            this.previewMode = previewMode;
            buttonSettings.Enabled = !previewMode;

            if (arguments != null)
            {
                textBoxPartnerId.Text = arguments.IdToConnectTo;
                textBoxPartnerPassword.Text = arguments.PasswordToUseToConnectTo;
            }
            textBoxPartnerId.AutoCompleteCustomSource.AddRange(GlobalSettings.LastConnections.Split(','));

            if (previewMode)
            {
                // In preview mode, closing never waits on a sharing session.
                FormClosing -= MainForm_FormClosingAsync;
            }
        }

        public void RefreshTranslatedTexts()
        {
            Text = Product.Name + " - v." + Product.CurrentVersion;

            if (Product.Logo != null && Product.Logo is Image logo) updateLogo(logo);

            // Both tags hold a section and a key, so the texts follow a language change.
            if (labelConnectionStatus.Tag is KeyValuePair<string, string> status)
                labelConnectionStatus.Text = Lang.Translate(status.Key, status.Value);
            if (labelSettings.Tag is KeyValuePair<string, string> title)
                labelSettings.Text = Lang.Translate(title.Key, title.Value);

            if (sharerControl != null) sharerControl.RefreshTranslatedTexts();

            labelPartnerTitle.Text = Lang.Translate("V3", "ControlRemoteComputer");
            labelPartnerId.Text = Lang.Translate("V3", "PartnerId");
            labelPartnerPassword.Text = Lang.Translate("V3", "Password");
            buttonConnect.Text = Lang.Translate("V3", "Connect");
            toolStripMenuItemSettings.Text = Lang.Translate("V1", "Settings");
            toolStripMenuItemLogin.Text = Lang.Translate("V3", "Login");
            toolStripMenuItemEdit.Text = Lang.Translate("V3", "Edit");
            toolStripMenuItemAdministration.Text = Lang.Translate("V3", "AdministrationConsole");
        }

        internal void RefreshColors(ArgbColor color)
        {
            buttonSettings.BackgroundImage = buttonSettings.BackgroundImage.ApplyColor(color);
            buttonBack.BackgroundImage = buttonBack.BackgroundImage.ApplyColor(color);

            labelSettings.ForeColor = color.ToWindowsColor();
            labelPartnerTitle.ForeColor = color.ToWindowsColor();
            buttonConnect.BackColor = color.ToWindowsColor();

            sharerControl.RefreshColors(color);

            toolStripMenuItemSettings.ForeColor = color.ToWindowsColor();
            toolStripMenuItemLogin.ForeColor = toolStripMenuItemEdit.ForeColor = toolStripMenuItemAdministration.ForeColor = color.ToWindowsColor();
        }

        internal void updateLogo(Image newLogo)
        {
            pictureBoxLogo.Image = newLogo;
            // Same placement rules as the light client: logos narrower than 3:1 are docked left.
            if (newLogo.Width < (newLogo.Height * 3))
            {
                pictureBoxLogo.Dock = DockStyle.Left;
                pictureBoxLogo.Margin = new Padding(12, 0, 0, 0);
            }
            else
            {
                pictureBoxLogo.Dock = DockStyle.None;
                pictureBoxLogo.Margin = new Padding(12, 5, 4, 0);
            }
            pictureBoxLogo.Width = (pictureBoxLogo.Height * newLogo.Width) / newLogo.Height;
        }

        /// <summary>
        /// Signs in again (when asked or when nobody is signed in) off the UI thread.
        /// </summary>
        internal void RefreshUserInfo(bool resetInfo)
        {
            if (!backgroundWorkerGetUserInfo.IsBusy)
            {
                backgroundWorkerGetUserInfo.RunWorkerAsync(resetInfo);
            }
        }

        internal void DisplayHomeControl()
        {
            RemoveContent();
            flowLayoutPanelSettings.Visible = false;

            tableLayoutPanel.Controls.Add(tableLayoutPanelHome, 0, 1);
            tableLayoutPanel.SetColumnSpan(tableLayoutPanelHome, 2);
            // The home panel spans rows 1 and 2, taking the space of the hidden header.
            tableLayoutPanel.SetRowSpan(tableLayoutPanelHome, 2);
            tableLayoutPanelHome.Visible = true;
        }

        internal void DisplayLoginControl(string username, string password)
        {
            DisplayControl(new LoginControl(username, password), "V3", "Login");
        }

        internal void DisplayRegisterControl(string username)
        {
            DisplayControl(new RegisterControl(username), "V3", "Register");
        }

        internal void DisplayResetPasswordControl(string username)
        {
            DisplayControl(new ResetPasswordControl(username), "V3", "ResetPassword");
        }

        /// <summary>
        /// Shows a panel in place of the home panel, under a header titled by a translation key.
        /// </summary>
        private void DisplayControl(System.Windows.Forms.Control control, string section, string key)
        {
            RemoveContent();

            labelSettings.Tag = new KeyValuePair<string, string>(section, key);
            labelSettings.Text = Lang.Translate(section, key);
            flowLayoutPanelSettings.Visible = true;

            contentControl = control;
            tableLayoutPanel.Controls.Add(control, 0, 2);
            tableLayoutPanel.SetColumnSpan(control, 2);
            control.Dock = DockStyle.Fill;
        }

        private void RemoveContent()
        {
            if (tableLayoutPanel.Controls.Contains(tableLayoutPanelHome))
            {
                tableLayoutPanel.Controls.Remove(tableLayoutPanelHome);
                tableLayoutPanelHome.Visible = false;
            }

            if (contentControl != null)
            {
                tableLayoutPanel.Controls.Remove(contentControl);
                contentControl.Dispose();
                contentControl = null;
            }
            labelSettings.Tag = null;
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            // Login and Edit are offered while this machine is signed in only as its machine
            // user, which has no e-mail address.
            toolStripMenuItemLogin.Visible = string.IsNullOrEmpty(UserClient.userInfo?.UserName);
            toolStripMenuItemEdit.Visible = UserClient.userInfo != null && string.IsNullOrEmpty(UserClient.userInfo.UserName);
            // Opens the menu just below the button, right edges aligned.
            contextMenuStrip.Show(buttonSettings.PointToScreen(new Point(buttonSettings.Width - contextMenuStrip.Width, buttonSettings.Height)));
        }

        private void toolStripMenuItemSettings_Click(object sender, EventArgs e)
        {
            if (!(contentControl is SettingsControl))
                DisplayControl(new SettingsControl(), "V1", "Settings");
        }

        private void toolStripMenuItemLogin_Click(object sender, EventArgs e)
        {
            DisplayLoginControl("", "");
        }

        private void toolStripMenuItemEdit_Click(object sender, EventArgs e)
        {
            DisplayControl(new AnonymousEditControl(), "V3", "DisplayName");
        }

        private void toolStripMenuItemAdministration_Click(object sender, EventArgs e)
        {
            new AdministrationForm().Show(this);
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            if (contentControl != null) DisplayHomeControl();
        }

        internal void pictureBoxLogo_Click(object sender, EventArgs e)
        {
            // Like the back button: does nothing while the home panel is shown.
            buttonBack_Click(sender, e);
        }

        private void MainForm_Move(object sender, EventArgs e)
        {
            // A settings panel with a preview window keeps the preview beside this form.
            if (contentControl is IRefreshPreviewPosition control)
                control.RefreshPreviewPosition();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            RefreshUserInfo(false);

            sharerControl = new SharerControl(previewMode, arguments?.Info);
            sharerControl.Dock = DockStyle.Fill;
            sharerControl.Margin = new Padding(20, 20, 3, 3);
            tableLayoutPanelHome.Controls.Add(sharerControl, 0, 0);

            RefreshTranslatedTexts();
            RefreshColors(ArgbColor.MainColor);
        }

        /// <summary>
        /// Finds the partner's relay and opens a viewer of the partner's screen; the ID goes first
        /// in the recent connections.
        /// </summary>
        private async void buttonConnect_Click(object sender, EventArgs e)
        {
            string partnerId = textBoxPartnerId.Text.Replace(" ", "");
            if (partnerId.Length == 0)
                return;

            buttonConnect.Enabled = false;
            await Task.Run(() => UserClient.WaitForUserInfo(10));
            GetComputerResponse relay = await UserClient.GetComputerRelayAsync(partnerId);
            buttonConnect.Enabled = true;
            if (relay == null || string.IsNullOrEmpty(relay.RelayAddress))
            {
                MessageBox.Show(this, Lang.Translate("V3", "SharerIsNotConnected"), Product.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            GlobalSettings.LastConnections = string.Join(",", new[] { partnerId }
                .Concat(GlobalSettings.LastConnections.Split(',').Where(id => id.Length > 0 && id != partnerId)).Take(10));
            if (!textBoxPartnerId.AutoCompleteCustomSource.Contains(partnerId))
                textBoxPartnerId.AutoCompleteCustomSource.Add(partnerId);
            new ViewerForm(relay, partnerId, textBoxPartnerPassword.Text).Show();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Minimizing and then restoring brings a window that opened without focus to the
            // front.
            if (ActiveForm != this)
            {
                log.Debug("Activating form");
                WindowState = FormWindowState.Minimized;
                Show();
                WindowState = FormWindowState.Normal;
            }

            // "/id X /password Y" connects at start.
            if (!string.IsNullOrEmpty(arguments?.IdToConnectTo))
                buttonConnect_Click(buttonConnect, EventArgs.Empty);
        }

        private void backgroundWorkerGetUserInfo_DoWork(object sender, DoWorkEventArgs e)
        {
            // Preview mode never signs in.
            if (previewMode)
            {
                e.Result = true;
                return;
            }

            if (!UserClient.IsLoggedIn | (bool)e.Argument)
            {
                UserClient.RefreshUserInfoAsync().Wait();
            }

            if (!UserClient.IsLoggedIn)
            {
                // Reaches RunWorkerCompleted through e.Error; the home panel is shown anyway.
                throw new ApplicationException("Cannot log in user!");
            }

            e.Result = true;
        }

        private void backgroundWorkerGetUserInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) log.Error("Cannot get user info", e.Error);

            // The first answer opens the home panel; later ones leave the shown panel in place.
            if (contentControl == null && !tableLayoutPanel.Controls.Contains(tableLayoutPanelHome))
                DisplayHomeControl();
        }

        /// <summary>
        /// Like the light client: closing waits until the sharing session's form has closed.
        /// </summary>
        private async void MainForm_FormClosingAsync(object sender, FormClosingEventArgs e)
        {
            if (sharerControl != null && sharerControl.isSharerFormOpen())
            {
                e.Cancel = true;
                sharerControl.CloseSharerForm();

                while (sharerControl.isSharerFormOpen())
                {
                    await Task.Delay(100);
                }

                Close();
            }
        }
    }
}

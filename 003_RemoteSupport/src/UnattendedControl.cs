/*
 * Lets the user switch unattended access on or off, set its password and toggle Wake-on-LAN for
 * this computer. The enable button switches the service through UnattendedServiceHelper, tells the
 * server when a support id is known, then RefreshTranslatedTexts redraws the button text, status
 * dot and description from IsEnabled. Each edit of the password box goes straight into
 * GlobalSettings, where the enable path checks it. A Wake-on-LAN change is sent to the server
 * first and stored only if the server accepts it; on failure ShowStoredWakeOnLan puts the box back
 * without sending again.
 */
using Common.Client;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Windows.Extensions;
using Common.Client.Windows.Helpers;
using log4net;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Common.Client.Windows.Helpers.UnattendedServiceHelper;

namespace RemoteSupport
{
    public partial class UnattendedControl : UserControl, Interfaces.IRefreshTranslatedTexts
    {
        private static readonly ILog log = LogManager.GetLogger("UnattendedControl");
        public UnattendedControl()
        {
            InitializeComponent();
            // The saved value is loaded with the handler detached, so that building the control
            // does not send a Wake-on-LAN update to the server.
            ShowStoredWakeOnLan();
            // The box can be used only while the stored unattended setting is on;
            // buttonEnable_Click keeps it in step after each toggle.
            this.checkBoxWakeOnLanEnabled.Enabled = GlobalSettings.Unattended.Enable;

            this.RefreshTranslatedTexts();
            this.RefreshColors();
        }
        /// <summary>
        /// IsEnabled is read once, so the button text, status image and description always describe
        /// the same state. The password box is reloaded from settings as well.
        /// </summary>
        public void RefreshTranslatedTexts()
        {
            var isUnattendedEnabled = UnattendedServiceHelper.IsEnabled;
            this.buttonEnable.Text = isUnattendedEnabled ? Lang.Translate("V3", "DisableUnattendedAccess") : Lang.Translate("V3", "EnabledUnattendedAccess");
            this.pictureBoxUnattendedStatus.Image = isUnattendedEnabled ? Properties.Resources.green_circle : Properties.Resources.red_circle;
            this.labelDescr.Text = isUnattendedEnabled ? Lang.Translate("V3", "UnattendedAccessEnabled") : Lang.Translate("V3", "UnattendedAccessDisabled");
            this.labelPassword.Text = Lang.Translate("V3", "Password");
            this.textBoxPassword.Text = GlobalSettings.Unattended.Password;
            this.checkBoxWakeOnLanEnabled.Text = Lang.Translate("V3", "EnableWakeOnLan");
        }
        /// <summary>
        /// With the orange main color the eye icon keeps its resource colors; any other main color
        /// is painted onto it.
        /// </summary>
        private void RefreshColors()
        {
            if (!ArgbColor.MainColor.Equals(ArgbColor.MelvoVoOrange))
            {
                this.buttonPassword.BackgroundImage = this.buttonPassword.BackgroundImage.ApplyColor(ArgbColor.MainColor);
            }
        }
        /// <summary>
        /// Disabling needs no check. Enabling is refused with an error box when the stored password
        /// is null or empty, and that return skips both the server notice and the redraw.
        /// </summary>
        private void buttonEnable_Click(object sender, EventArgs e)
        {
            if (UnattendedServiceHelper.IsEnabled)
            {
                Common.Client.Windows.Helpers.UnattendedServiceHelper.Disable();
                this.checkBoxWakeOnLanEnabled.Enabled = false;
            }
            else
            {
                if (string.IsNullOrEmpty(GlobalSettings.Unattended.Password))
                {
                    MessageBox.Show(Lang.Translate("V3", "UnattendedPasswordIsEmpty"), Lang.Translate("V1", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                Common.Client.Windows.Helpers.UnattendedServiceHelper.Enable();
                this.checkBoxWakeOnLanEnabled.Enabled = true;
            }

            // update unattended status online
            if (!string.IsNullOrEmpty(SharerCredentials.MyRemoteSupportId))
            {
                // The task is not awaited, so the click returns at once. The value sent is
                // IsEnabled read after the toggle.
                _ = UserClient.NotifyUnattendedEnabledAsync(SharerCredentials.MyRemoteSupportId, UnattendedServiceHelper.IsEnabled);
            }

            RefreshTranslatedTexts();
        }

        /// <summary>
        /// Switches the password between masked and plain. The icon shows visibility_off while the
        /// text is readable, and it is recolored with the main color on every click.
        /// </summary>
        private void buttonPassword_Click(object sender, EventArgs e)
        {
            if (textBoxPassword.UseSystemPasswordChar)
            {
                buttonPassword.BackgroundImage = ((Image)Properties.Resources.visibility_off).ApplyColor(ArgbColor.MainColor);
                textBoxPassword.UseSystemPasswordChar = false;
            }
            else
            {
                buttonPassword.BackgroundImage = ((Image)Properties.Resources.visibility).ApplyColor(ArgbColor.MainColor);
                textBoxPassword.UseSystemPasswordChar = true;
            }
        }

        /// <summary>
        /// Every keystroke is stored, so the check in buttonEnable_Click sees the latest text.
        /// </summary>
        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            GlobalSettings.Unattended.Password = this.textBoxPassword.Text;
        }

        private void checkBoxWakeOnLanEnabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Result blocks the UI thread until the server answers. Task.Run starts the async
                // call on the thread pool, so its continuations do not need the blocked UI thread.
                // Errors arrive wrapped in an AggregateException and land in the catch below.
                bool isOperationSuccess = Task.Run(() => UserClient.UpdateCurrentComputerWolEnabledAsync(this.checkBoxWakeOnLanEnabled.Checked)).Result;
                // On failure the stored setting keeps its old value, and the box shows it again.
                if (!isOperationSuccess)
                {
                    MessageBox.Show(this, Lang.Translate("V3", "UpdateWolInfoFailedDescription"), Lang.Translate("V1", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShowStoredWakeOnLan();
                    return;
                }
                // The setting changes only after the server has confirmed the update.
                GlobalSettings.Unattended.IsWakeOnLanEnabled = this.checkBoxWakeOnLanEnabled.Checked;
            }
            catch (Exception ex)
            {
                // An error reaches the user as a failed update, not out of the event handler.
                log.Error($"Failed to update IsWakeOnLanEnabled field for this computer", ex);
                MessageBox.Show(this, Lang.Translate("V3", "UpdateWolInfoFailedDescription"), Lang.Translate("V1", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ShowStoredWakeOnLan();
            }

        }

        /// <summary>
        /// The box shows the stored value again, without sending it to the server.
        /// </summary>
        private void ShowStoredWakeOnLan()
        {
            checkBoxWakeOnLanEnabled.CheckedChanged -= this.checkBoxWakeOnLanEnabled_CheckedChanged;
            this.checkBoxWakeOnLanEnabled.Checked = GlobalSettings.Unattended.IsWakeOnLanEnabled;
            checkBoxWakeOnLanEnabled.CheckedChanged += this.checkBoxWakeOnLanEnabled_CheckedChanged;
        }

        /// <summary>
        /// Opens the help form as a modal dialog, and the using block disposes it once it closes.
        /// </summary>
        private void pictureBoxWolInfo_Click(object sender, EventArgs e)
        {
            using (var helpForm = new Forms.WakeOnLanHelpForm())
                helpForm.ShowDialog();
        }
    }
}

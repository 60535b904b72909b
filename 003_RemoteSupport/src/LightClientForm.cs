/*
 * Main window of the remote support client. On load it starts a background worker that makes sure
 * the user is logged in, creates the sharer, settings and unattended panels, and applies
 * translated texts and colors. When the worker finishes, the sharer panel is placed in the table.
 * The settings button opens a context menu whose items swap the settings or unattended panel into
 * the content row, and the back button or logo returns to the sharer. Closing waits for the
 * sharer's own form to close first. Preview mode disables the settings button, skips the login,
 * leaves the settings panels uncreated and keeps no closing handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Client;
using log4net;
using RemoteSupport.Helpers;
using RemoteSupport.Interfaces;
using Common.Client.Models;
using Common.Client.Windows.Extensions;

namespace RemoteSupport
{
    public partial class LightClientForm : Form, IRefreshTranslatedTexts
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LightClientForm).Name);
        /// <summary>
        /// Set once in the constructor and read by the constructor, DoWork and Load to cut the form
        /// down to a display-only window.
        /// </summary>
        private readonly bool previewMode;

        public LightClientForm(bool _previewMode = false)
        {
            InitializeComponent();
            HighDpiHelper.AdjustButtonImageDpiScale(buttonBack);

            previewMode = _previewMode;
            buttonSettings.Enabled = !previewMode;

            if (_previewMode)
            {
                // InitializeComponent wires this handler, so in preview mode it is removed again
                // and closing never waits on a sharer form.
                FormClosing -= LightClientForm_FormClosingAsync;
            }
        }

        public void RefreshTranslatedTexts()
        {
            Text = Product.Name + " - v." + Product.CurrentVersion;

            if (Product.Logo != null && Product.Logo is Image logo) updateLogo(logo);

            // Only a status text stored in Tag as a key and default-text pair is retranslated; a
            // Tag of any other type leaves the current text as it is.
            if (labelConnectionStatus.Tag is KeyValuePair<string, string> translation)
                labelConnectionStatus.Text = Lang.Translate(translation.Key, translation.Value);

            // Update childs controls texts
            if (sharerControl != null) sharerControl.RefreshTranslatedTexts();
            if (unattendedControl != null) unattendedControl.RefreshTranslatedTexts();

            toolStripMenuItemSettings.Text = Lang.Translate("V1", "Settings");
            toolStripMenuItemUnattended.Text = Lang.Translate("V3", "Unattended");

            // The heading follows whichever panel sits in the table; when the sharer is shown,
            // neither check matches and the label is left unchanged.
            if (tableLayoutPanel.Controls.Contains(settingsControl)) labelSettings.Text = Lang.Translate("V1", "Settings");
            if (tableLayoutPanel.Controls.Contains(unattendedControl)) labelSettings.Text = Lang.Translate("V3", "Unattended");
        }

        /// <summary>
        /// Needs sharerControl to exist, so it can only run after Load has created it.
        /// </summary>
        internal void RefreshColors(ArgbColor color)
        {
            buttonSettings.BackgroundImage = buttonSettings.BackgroundImage.ApplyColor(color);
            buttonBack.BackgroundImage = buttonBack.BackgroundImage.ApplyColor(color);

            labelSettings.ForeColor = color.ToWindowsColor();

            sharerControl.RefreshColors(color);

            toolStripMenuItemSettings.ForeColor = color.ToWindowsColor();
            toolStripMenuItemUnattended.ForeColor = color.ToWindowsColor();
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            // Opens the menu under the button with their right edges aligned: for a 39 px button
            // and a 147 px menu, x is 39 - 147 = -108 relative to the button.
            contextMenuStrip.Show(buttonSettings.PointToScreen(new Point(buttonSettings.Width - contextMenuStrip.Width, buttonSettings.Height)));
        }

        private void toolStripMenuItemSettings_Click(object sender, EventArgs e)
        {
            // Re-selecting the panel already shown does nothing. Otherwise the other panels are
            // taken out first, so only one panel sits in the content row.
            if (!tableLayoutPanel.Controls.Contains(settingsControl))
            {
                if (tableLayoutPanel.Controls.Contains(sharerControl))
                {
                    tableLayoutPanel.Controls.Remove(sharerControl);
                    sharerControl.Visible = false;
                }

                if (tableLayoutPanel.Controls.Contains(unattendedControl))
                {
                    tableLayoutPanel.Controls.Remove(unattendedControl);
                    unattendedControl.Visible = false;
                }

                flowLayoutPanelSettings.Visible = true;

                // Row 2 is the percent-sized content row, below the header row that holds the back
                // button and heading.
                tableLayoutPanel.Controls.Add(settingsControl, 0, 2); ;
                tableLayoutPanel.SetColumnSpan(settingsControl, 2);

                settingsControl.Dock = DockStyle.Fill;
                settingsControl.Visible = true;

                labelSettings.Text = Lang.Translate("V1", "Settings");
            }
        }

        private void toolStripMenuItemUnattended_Click(object sender, EventArgs e)
        {
            if (!tableLayoutPanel.Controls.Contains(unattendedControl))
            {
                if (tableLayoutPanel.Controls.Contains(sharerControl))
                {
                    tableLayoutPanel.Controls.Remove(sharerControl);
                    sharerControl.Visible = false;
                }

                if (tableLayoutPanel.Controls.Contains(settingsControl))
                {
                    tableLayoutPanel.Controls.Remove(settingsControl);
                    settingsControl.Visible = false;
                }

                flowLayoutPanelSettings.Visible = true;

                tableLayoutPanel.Controls.Add(unattendedControl, 0, 2); ;
                tableLayoutPanel.SetColumnSpan(unattendedControl, 2);

                unattendedControl.Dock = DockStyle.Fill;
                unattendedControl.Visible = true;

                labelSettings.Text = Lang.Translate("V3", "Unattended");
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Acts only while a settings-type panel is shown, so clicking back on the sharer view
            // does not re-add the sharer.
            if (tableLayoutPanel.Controls.Contains(settingsControl) || tableLayoutPanel.Controls.Contains(unattendedControl)) { displaySharer(); }
        }

        /// <summary>
        /// Hides the header row and puts the sharer at row 1 spanning two rows and both columns, so
        /// it fills the header and content rows. Also runs when the login worker completes.
        /// </summary>
        private void displaySharer()
        {
            flowLayoutPanelSettings.Visible = false;

            if (tableLayoutPanel.Controls.Contains(settingsControl))
            {
                tableLayoutPanel.Controls.Remove(settingsControl);
                settingsControl.Visible = false;
            }

            if (tableLayoutPanel.Controls.Contains(unattendedControl))
            {
                tableLayoutPanel.Controls.Remove(unattendedControl);
                unattendedControl.Visible = false;
            }

            tableLayoutPanel.Controls.Add(sharerControl, 0, 1);
            tableLayoutPanel.SetColumnSpan(sharerControl, 2);
            tableLayoutPanel.SetRowSpan(sharerControl, 2);

            sharerControl.Margin = new Padding(20, 20, 3, 3);
            sharerControl.Visible = true;
        }

        private void pictureBoxLogo_Click(object sender, EventArgs e)
        {
            // PerformClick raises no Click for a control that can't be selected, so this has no
            // effect while the header row holding the back button is hidden.
            buttonBack.PerformClick();
        }

        /// <summary>
        /// Logos narrower than three times their height dock left. Wider ones stay undocked. In
        /// both cases the width keeps the image's aspect ratio at the box's current height, e.g. a
        /// 200x100 image in a 41 px box docks left and gets width 41*200/100 = 82.
        /// </summary>
        internal void updateLogo(Image newLogo)
        {
            pictureBoxLogo.Image = newLogo;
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

        private void LightClientForm_Shown(object sender, EventArgs e)
        {
            // A window that opens without focus is minimized and restored so that it is raised to
            // the front.
            if (ActiveForm != this)
            {
                log.Debug("Activating form");
                WindowState = FormWindowState.Minimized;
                Show();
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Runs off the UI thread with a bool argument that forces a fresh user-info fetch even
        /// when already logged in.
        /// </summary>
        private void backgroundWorkerGetUserInfo_DoWork(object sender, DoWorkEventArgs e)
        {
            if (previewMode)
            {
                e.Result = true;
                return;
            }

            var resetInfo = (bool)e.Argument;

            if (!UserClient.IsLoggedIn | resetInfo)
            {
                // Wait blocks only this worker thread until the refresh finishes.
                UserClient.RefreshUserInfoAsync().Wait();
            }

            if (!UserClient.IsLoggedIn)
            {
                // The exception ends up in the completion event's Error property instead of
                // reaching the UI thread.
                throw new ApplicationException("Cannot log in user!");
            }

            e.Result = true;
        }

        private void LightClientForm_Load(object sender, EventArgs e)
        {
            // RunWorkerAsync throws if the worker is already running, hence the guard; false means
            // no forced refresh.
            if (!backgroundWorkerGetUserInfo.IsBusy)
            {
                backgroundWorkerGetUserInfo.RunWorkerAsync(false);
            }

            // In preview mode settingsControl and unattendedControl stay null; the disabled
            // settings button keeps their menu out of reach.
            sharerControl = new SharerControl(previewMode, null);

            if (!previewMode)
            {
                settingsControl = new GeneralSettingsControl(true);
                unattendedControl = new UnattendedControl();
            }

            RefreshTranslatedTexts();
            RefreshColors(ArgbColor.MainColor);
        }

        /// <summary>
        /// Runs on the UI thread whether DoWork succeeded or threw, since the result and Error are
        /// not inspected.
        /// </summary>
        private void backgroundWorkerGetUserInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            displaySharer();
        }

        /// <summary>
        /// The first close is cancelled before any await, the sharer form is asked to close, and
        /// its state is polled every 100 ms. The later Close call enters this handler again, finds
        /// no open sharer form, and lets the close go ahead.
        /// </summary>
        private async void LightClientForm_FormClosingAsync(object sender, FormClosingEventArgs e)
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

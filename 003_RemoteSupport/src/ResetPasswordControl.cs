/*
 * Lets a user reset a forgotten password in two server calls: one requests a reset token for an
 * e-mail address, the other sets a new password with that token. Each button checks its fields
 * first, marking empty ones with a red label. While a call is pending, the whole control is
 * disabled, and it is enabled again before any error is shown. On success the control hands the
 * e-mail address and the new password to the login view of the hosting MainForm.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Models;
using Common.Client.Windows.Extensions;
using RemoteSupport.Interfaces;

namespace RemoteSupport
{
    /// <summary>
    /// Asks the server to send a reset token to the e-mail address, then sets a new password with
    /// that token and returns to the login view.
    /// </summary>
    public class ResetPasswordControl : UserControl, IRefreshTranslatedTexts
    {
        private TableLayoutPanel tableLayoutPanel;
        private Label labelUsername;
        private TextBox textBoxUserName;
        private Button buttonSendToken;
        private Label labelInfo;
        private Label labelToken;
        private TextBox textBoxToken;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Control.RoundButton buttonOk;

        /// <summary>
        /// The texts are set after InitializeComponent because the labels exist only then. The link
        /// color follows ArgbColor.MainColor, which a customization may already have changed.
        /// </summary>
        public ResetPasswordControl(string username)
        {
            InitializeComponent();
            textBoxUserName.Text = username;
            RefreshTranslatedTexts();
            buttonSendToken.ForeColor = ArgbColor.MainColor.ToWindowsColor();
        }

        public void RefreshTranslatedTexts()
        {
            labelUsername.Text = Lang.Translate("V3", "Email");
            buttonSendToken.Text = Lang.Translate("V3", "SendResetToken");
            labelToken.Text = Lang.Translate("V3", "ResetToken");
            labelPassword.Text = Lang.Translate("V3", "NewPassword");
            buttonOk.Text = Lang.Translate("V3", "ResetPassword");
        }

        /// <summary>
        /// Only the response title is shown, under the translated "ResetPassword" caption.
        /// </summary>
        private static void ShowError(ExceptionResponse response)
        {
            MessageBox.Show(response.title, Lang.Translate("V3", "ResetPassword"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private async Task SendToken()
        {
            // A null response means success; any other value describes the server's refusal.
            ExceptionResponse response = await UserClient.CreateResetPasswordToken(textBoxUserName.Text);
            // The control is enabled again before the message box appears, so it is usable once
            // the box closes.
            Enabled = true;
            if (response != null)
            {
                ShowError(response);
                return;
            }
            labelInfo.Text = Lang.Translate("V3", "ResetTokenSent");
            // Focus moves to the token box, the next field the user must fill.
            textBoxToken.Focus();
        }

        private async Task ResetPassword()
        {
            // The token is trimmed, which tolerates spaces pasted from the e-mail, but the
            // password is sent exactly as typed.
            ExceptionResponse response = await UserClient.ResetPassword(textBoxPassword.Text, textBoxToken.Text.Trim());
            Enabled = true;
            if (response != null)
            {
                ShowError(response);
                return;
            }
            ((MainForm)ParentForm).DisplayLoginControl(textBoxUserName.Text, textBoxPassword.Text);
        }

        private void buttonSendToken_Click(object sender, EventArgs e)
        {
            // The label's color doubles as the validity flag that the next line tests.
            labelUsername.ForeColor = string.IsNullOrWhiteSpace(textBoxUserName.Text) ? Color.Red : Color.Black;
            if (labelUsername.ForeColor == Color.Red) return;
            Enabled = false;
            // The click handler returns at the call's first await, and the rest of SendToken
            // resumes on the UI thread.
            _ = SendToken();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            labelToken.ForeColor = string.IsNullOrWhiteSpace(textBoxToken.Text) ? Color.Red : Color.Black;
            // The password is only checked for emptiness, so a password made of spaces passes,
            // while the token must contain a visible character.
            labelPassword.ForeColor = string.IsNullOrEmpty(textBoxPassword.Text) ? Color.Red : Color.Black;
            if (labelToken.ForeColor == Color.Red || labelPassword.ForeColor == Color.Red) return;
            Enabled = false;
            _ = ResetPassword();
        }

        /// <summary>
        /// Labels dock right and text boxes dock left, so each pair meets at the line between the
        /// two equal columns.
        /// </summary>
        private static Label NewLabel(string name)
        {
            return new Label()
            {
                Dock = DockStyle.Right,
                Font = new Font("Segoe UI", 9.75F),
                Margin = new Padding(3, 3, 3, 0),
                Name = name,
                Size = new Size(217, 27),
                TextAlign = ContentAlignment.MiddleLeft
            };
        }

        private static TextBox NewTextBox(string name)
        {
            return new TextBox()
            {
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Left,
                Font = new Font("Segoe UI", 9.75F),
                Margin = new Padding(3, 3, 3, 0),
                Name = name,
                Size = new Size(217, 25)
            };
        }

        /// <summary>
        /// Rows 0 to 5 have fixed heights of 30+35+30+30+30+45 = 200 pixels. With the top padding
        /// of 10, the last row fills the remaining 265 - 210 = 55 pixels. The 172-pixel side
        /// padding centres the form in the 1015-pixel width.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.labelUsername = NewLabel("labelUsername");
            this.textBoxUserName = NewTextBox("textBoxUserName");
            this.buttonSendToken = new Button();
            this.labelInfo = new Label();
            this.labelToken = NewLabel("labelToken");
            this.textBoxToken = NewTextBox("textBoxToken");
            this.labelPassword = NewLabel("labelPassword");
            this.textBoxPassword = NewTextBox("textBoxPassword");
            this.buttonOk = new Control.RoundButton();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.labelUsername, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.textBoxUserName, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonSendToken, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelInfo, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.labelToken, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.textBoxToken, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.labelPassword, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.textBoxPassword, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.buttonOk, 0, 5);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Margin = new Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new Padding(172, 10, 172, 0);
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(1015, 265);
            // 
            // buttonSendToken
            // 
            this.buttonSendToken.Anchor = AnchorStyles.Top;
            this.buttonSendToken.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.buttonSendToken, 2);
            this.buttonSendToken.Cursor = Cursors.Hand;
            this.buttonSendToken.FlatAppearance.BorderSize = 0;
            this.buttonSendToken.FlatStyle = FlatStyle.Flat;
            this.buttonSendToken.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            this.buttonSendToken.Name = "buttonSendToken";
            this.buttonSendToken.Click += new EventHandler(this.buttonSendToken_Click);
            // 
            // labelInfo
            // 
            this.tableLayoutPanel.SetColumnSpan(this.labelInfo, 2);
            this.labelInfo.Dock = DockStyle.Fill;
            this.labelInfo.Font = new Font("Segoe UI", 9.75F);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonOk
            // 
            this.buttonOk.BackColor = Color.FromArgb(254, 129, 58);
            this.buttonOk.BorderRadius = 10;
            this.buttonOk.BorderSize = 0;
            this.tableLayoutPanel.SetColumnSpan(this.buttonOk, 2);
            this.buttonOk.Cursor = Cursors.Hand;
            this.buttonOk.Dock = DockStyle.Fill;
            this.buttonOk.FlatAppearance.BorderSize = 0;
            this.buttonOk.FlatStyle = FlatStyle.Flat;
            this.buttonOk.Font = new Font("Segoe UI", 14.25F, FontStyle.Bold);
            this.buttonOk.ForeColor = Color.White;
            this.buttonOk.Margin = new Padding(150, 3, 150, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // ResetPasswordControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ResetPasswordControl";
            this.Size = new Size(1015, 265);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

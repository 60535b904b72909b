/*
 * A sign-in form that checks the email and password fields locally, then calls UserClient to log
 * in. On success it asks the MainForm that hosts it to refresh the user info and show the home
 * view. On failure it calls the server a second time to tell a wrong password from an unknown
 * account. A wrong password opens the reset-password view; an unknown account gets an error and
 * the form is re-enabled. The header pairs a disabled Login button with an underline bar, which
 * marks the current view, and a Register button that switches to registration.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Windows.Extensions;
using RemoteSupport.Interfaces;
using RemoteSupport.Properties;

namespace RemoteSupport
{
    /// <summary>
    /// Signs in with an account, in the layout of RegisterControl; its Register header button leads there.
    /// </summary>
    public class LoginControl : UserControl, IRefreshTranslatedTexts
    {
        private TableLayoutPanel tableLayoutPanel;
        private Button buttonLogIn;
        private Button buttonRegister;
        private Label labelLogInSelection;
        private Label labelUsername;
        private TextBox textBoxUserName;
        private Label labelPassword;
        private FlowLayoutPanel flowLayoutPanelPassword;
        private TextBox textBoxPassword;
        private Button buttonPassword;
        private Control.RoundButton buttonOk;
        private Label labelForgotPassword;

        public LoginControl(string username, string password)
        {
            InitializeComponent();
            textBoxUserName.Text = username;
            textBoxPassword.Text = password;
            RefreshTranslatedTexts();
            // The underline bar is the 3-pixel-high label under the disabled Login header, so
            // giving it MainColor as its back color draws the selection line.
            buttonLogIn.ForeColor = labelLogInSelection.BackColor = labelForgotPassword.ForeColor = ArgbColor.MainColor.ToWindowsColor();
            buttonPassword.BackgroundImage = Resources.visibility.ApplyColor(ArgbColor.MainColor);
        }

        public void RefreshTranslatedTexts()
        {
            buttonLogIn.Text = Lang.Translate("V3", "Login");
            buttonRegister.Text = Lang.Translate("V3", "Register");
            labelUsername.Text = Lang.Translate("V3", "Email");
            labelPassword.Text = Lang.Translate("V3", "Password");
            buttonOk.Text = Lang.Translate("V3", "Login");
            labelForgotPassword.Text = Lang.Translate("V3", "ForgotPassword");
        }

        private bool InfoValid()
        {
            // Both labels are reset to black first, so a field that was fixed since the last
            // attempt loses its red mark.
            labelUsername.ForeColor = labelPassword.ForeColor = Color.Black;
            if (!ValidationHelper.IsValidEmailAddress(textBoxUserName.Text))
                labelUsername.ForeColor = Color.Red;
            if (string.IsNullOrEmpty(textBoxPassword.Text))
                labelPassword.ForeColor = Color.Red;
            // Validity is read back from the label colors. Any field marked red makes the result
            // false.
            return labelUsername.ForeColor != Color.Red && labelPassword.ForeColor != Color.Red;
        }

        /// <summary>
        /// On failure, the same messages as RegisterControl: no such account, or a wrong password
        /// followed by the reset view.
        /// </summary>
        private async Task Login()
        {
            bool result = await UserClient.UserLoginAsync(textBoxUserName.Text, textBoxPassword.Text);
            // The wait cursor set in buttonOk_Click is cleared here, once the first server call
            // returns.
            Cursor.Current = Cursors.Default;
            if (result)
            {
                ((MainForm)ParentForm).RefreshUserInfo(true);
                ((MainForm)ParentForm).DisplayHomeControl();
                return;
            }

            // Login failed, so a second call asks whether the email exists. A response of type
            // "UsernameAlreadyTaken" means the account exists, which means the password was wrong.
            ExceptionResponse response = await UserClient.GetUserExistsResponseAsync(textBoxUserName.Text, textBoxPassword.Text);
            if (response != null && "UsernameAlreadyTaken".Equals(response.type))
            {
                MessageBox.Show(
                    Lang.Translate("V3", "WrongPassword").Replace("%RESET%", Lang.Translate("V3", "ForgotPassword")),
                    Lang.Translate("V3", "LoginFailed"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                ((MainForm)ParentForm).DisplayResetPasswordControl(textBoxUserName.Text);
            }
            else
            {
                // A null response, or any other type, is shown as "no account found". Only this
                // branch re-enables the control.
                MessageBox.Show(
                    Lang.Translate("V3", "NoAccountFound"),
                    Lang.Translate("V3", "LoginFailed"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Enabled = true;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (InfoValid())
            {
                // The control stays disabled while Login runs, so a second click or Enter can't
                // start a second login.
                Enabled = false;
                Cursor.Current = Cursors.WaitCursor;
                // Login is started without being awaited. Its results are handled inside it.
                _ = Login();
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in either text box goes through buttonOk, so it gets the same validation and
            // disabling as a click.
            if (e.KeyCode == Keys.Return)
                buttonOk.PerformClick();
        }

        private void buttonPassword_Click(object sender, EventArgs e)
        {
            textBoxPassword.UseSystemPasswordChar = !textBoxPassword.UseSystemPasswordChar;
            // While the password is masked the icon is "visibility", and while it is shown the
            // icon is "visibility_off". Both icons are tinted with MainColor.
            buttonPassword.BackgroundImage = (textBoxPassword.UseSystemPasswordChar ? Resources.visibility : Resources.visibility_off).ApplyColor(ArgbColor.MainColor);
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            ((MainForm)ParentForm).DisplayRegisterControl(textBoxUserName.Text);
        }

        private void labelForgotPassword_Click(object sender, EventArgs e)
        {
            ((MainForm)ParentForm).DisplayResetPasswordControl(textBoxUserName.Text);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.buttonLogIn = new Button();
            this.buttonRegister = new Button();
            this.labelLogInSelection = new Label();
            this.labelUsername = new Label();
            this.textBoxUserName = new TextBox();
            this.labelPassword = new Label();
            this.flowLayoutPanelPassword = new FlowLayoutPanel();
            this.textBoxPassword = new TextBox();
            this.buttonPassword = new Button();
            this.buttonOk = new Control.RoundButton();
            this.labelForgotPassword = new Label();
            this.tableLayoutPanel.SuspendLayout();
            this.flowLayoutPanelPassword.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.buttonLogIn, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonRegister, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.labelLogInSelection, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelUsername, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.textBoxUserName, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.labelPassword, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelPassword, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.buttonOk, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.labelForgotPassword, 0, 5);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Margin = new Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new Padding(172, 0, 172, 0);
            this.tableLayoutPanel.RowCount = 6;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.Size = new Size(1015, 265);
            // 
            // buttonLogIn
            // 
            this.buttonLogIn.BackColor = Color.White;
            this.buttonLogIn.Dock = DockStyle.Fill;
            this.buttonLogIn.Enabled = false;
            this.buttonLogIn.FlatAppearance.BorderSize = 0;
            this.buttonLogIn.FlatStyle = FlatStyle.Flat;
            this.buttonLogIn.Font = new Font("Segoe UI", 14.25F, FontStyle.Bold);
            this.buttonLogIn.Margin = new Padding(115, 0, 5, 0);
            this.buttonLogIn.Name = "buttonLogIn";
            // 
            // buttonRegister
            // 
            this.buttonRegister.Cursor = Cursors.Hand;
            this.buttonRegister.Dock = DockStyle.Fill;
            this.buttonRegister.FlatAppearance.BorderSize = 0;
            this.buttonRegister.FlatAppearance.MouseDownBackColor = Color.White;
            this.buttonRegister.FlatAppearance.MouseOverBackColor = Color.White;
            this.buttonRegister.FlatStyle = FlatStyle.Flat;
            this.buttonRegister.Font = new Font("Segoe UI", 14.25F, FontStyle.Bold);
            this.buttonRegister.ForeColor = Color.FromArgb(122, 122, 122);
            this.buttonRegister.Margin = new Padding(5, 0, 115, 0);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Click += new EventHandler(this.buttonRegister_Click);
            // 
            // labelLogInSelection
            // 
            this.labelLogInSelection.Dock = DockStyle.Top;
            this.labelLogInSelection.Margin = new Padding(115, 0, 3, 0);
            this.labelLogInSelection.Name = "labelLogInSelection";
            this.labelLogInSelection.Size = new Size(217, 3);
            // 
            // labelUsername, textBoxUserName
            // 
            this.labelUsername.Dock = DockStyle.Right;
            this.labelUsername.Font = new Font("Segoe UI", 9.75F);
            this.labelUsername.Margin = new Padding(3, 3, 3, 0);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new Size(217, 27);
            this.labelUsername.TextAlign = ContentAlignment.MiddleLeft;
            this.textBoxUserName.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxUserName.Dock = DockStyle.Left;
            this.textBoxUserName.Font = new Font("Segoe UI", 9.75F);
            this.textBoxUserName.Margin = new Padding(3, 3, 3, 0);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new Size(217, 25);
            this.textBoxUserName.TabIndex = 0;
            this.textBoxUserName.KeyDown += new KeyEventHandler(this.textBox_KeyDown);
            // 
            // labelPassword, flowLayoutPanelPassword, textBoxPassword, buttonPassword
            // 
            this.labelPassword.Dock = DockStyle.Right;
            this.labelPassword.Font = new Font("Segoe UI", 9.75F);
            this.labelPassword.Margin = new Padding(3, 3, 3, 0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(217, 27);
            this.labelPassword.TextAlign = ContentAlignment.MiddleLeft;
            this.flowLayoutPanelPassword.BorderStyle = BorderStyle.FixedSingle;
            this.flowLayoutPanelPassword.Controls.Add(this.textBoxPassword);
            this.flowLayoutPanelPassword.Controls.Add(this.buttonPassword);
            this.flowLayoutPanelPassword.Dock = DockStyle.Left;
            this.flowLayoutPanelPassword.Name = "flowLayoutPanelPassword";
            this.flowLayoutPanelPassword.Size = new Size(217, 24);
            this.flowLayoutPanelPassword.TabIndex = 1;
            this.textBoxPassword.BorderStyle = BorderStyle.None;
            this.textBoxPassword.Font = new Font("Segoe UI", 9.75F);
            this.textBoxPassword.Margin = new Padding(1);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new Size(187, 18);
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.KeyDown += new KeyEventHandler(this.textBox_KeyDown);
            this.buttonPassword.BackgroundImageLayout = ImageLayout.Zoom;
            this.buttonPassword.Cursor = Cursors.Hand;
            this.buttonPassword.FlatAppearance.BorderSize = 0;
            this.buttonPassword.FlatStyle = FlatStyle.Flat;
            this.buttonPassword.Margin = new Padding(0);
            this.buttonPassword.Name = "buttonPassword";
            this.buttonPassword.Size = new Size(22, 22);
            this.buttonPassword.TabStop = false;
            this.buttonPassword.Click += new EventHandler(this.buttonPassword_Click);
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
            this.buttonOk.Margin = new Padding(200, 3, 200, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 2;
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // labelForgotPassword
            // 
            this.labelForgotPassword.Anchor = AnchorStyles.Top;
            this.labelForgotPassword.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.labelForgotPassword, 2);
            this.labelForgotPassword.Cursor = Cursors.Hand;
            this.labelForgotPassword.Font = new Font("Segoe UI", 8.25F, FontStyle.Underline);
            this.labelForgotPassword.Name = "labelForgotPassword";
            this.labelForgotPassword.Click += new EventHandler(this.labelForgotPassword_Click);
            // 
            // LoginControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "LoginControl";
            this.Size = new Size(1015, 265);
            this.flowLayoutPanelPassword.ResumeLayout(false);
            this.flowLayoutPanelPassword.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

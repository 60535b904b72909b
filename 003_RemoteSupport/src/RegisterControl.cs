/*
 * Registers a new account from the email, password, display name and optional subscription key,
 * then logs in with the same credentials. A click on the OK button or Enter in an input box runs
 * InfoValid, disables the control and starts Register. A null response from
 * UserClient.RegisterAsync leads to Login, and an error response shows a message and re-enables
 * the control. Moving to the login or password-reset screens, and acting on a successful login,
 * goes through the parent form cast to MainForm, so the control has to be hosted in a MainForm.
 */
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Windows.Extensions;
using log4net;
using RemoteSupport.Control;
using RemoteSupport.Interfaces;
using RemoteSupport.Properties;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RemoteSupport
{
    public partial class RegisterControl : UserControl, IRefreshTranslatedTexts
    {
        private static readonly ILog log = LogManager.GetLogger("RegisterControl");

        /// <summary>
        /// InitializeComponent must run first because the refresh calls below write to the controls
        /// it creates; the eye icon is then set again from the resource, recoloured with the main
        /// colour.
        /// </summary>
        public RegisterControl()
        {
            InitializeComponent();
            RefreshTranslatedTexts();
            RefreshColors();
            buttonPassword.BackgroundImage = Resources.visibility.ApplyColor(ArgbColor.MainColor);
            textBoxPassword.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Same setup as the default constructor, but prefills the email box; a null, empty or
        /// whitespace-only username leaves the box as the designer left it.
        /// </summary>
        public RegisterControl(string username)
        {
            InitializeComponent();

            if (!string.IsNullOrWhiteSpace(username))
                textBoxUserName.Text = username;

            RefreshTranslatedTexts();
            RefreshColors();
            buttonPassword.BackgroundImage = Resources.visibility.ApplyColor(ArgbColor.MainColor);
            textBoxPassword.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Replaces the designer texts with translations from the "V3" section. It only assigns
        /// Text, so calling it again after a language change is harmless.
        /// </summary>
        public void RefreshTranslatedTexts()
        {
            buttonLogIn.Text = Lang.Translate("V3", "Login");
            buttonRegister.Text = Lang.Translate("V3", "Register");
            labelUsername.Text = Lang.Translate("V3", "Email");
            labelPassword.Text = Lang.Translate("V3", "Password");
            labelDisplayName.Text = Lang.Translate("V3", "DisplayName");
            checkBoxSubKey.Text = Lang.Translate("V3", "IHaveSubKey");
            labelSubscriptionKey.Text = Lang.Translate("V3", "SubscriptionKey");
            buttonOk.Text = Lang.Translate("V3", "Register");

            labelAlreadyHaveAnAccount.Text = Lang.Translate("V3", "AlreadyHaveAccount");
            labelLogin.Text = Lang.Translate("V3", "Login");
        }

        /// <summary>
        /// Gives the Register tab, its underline and the Login link the main colour, and recolours
        /// whatever eye icon is currently set.
        /// </summary>
        private void RefreshColors()
        {
            labelRegisterSelection.BackColor
                = labelLogin.ForeColor
                = buttonRegister.ForeColor
                = ArgbColor.MainColor.ToWindowsColor();

            buttonPassword.BackgroundImage =
                buttonPassword.BackgroundImage.ApplyColor(ArgbColor.MainColor);
        }

        /// <summary>
        /// Every check runs, with no early return, so each invalid field's label turns red in one
        /// pass. Only the email format and a non-empty password are checked here; the display name
        /// and subscription key go to the server as typed.
        /// </summary>
        private bool InfoValid()
        {
            bool result = true;

            if (!ValidationHelper.IsValidEmailAddress(textBoxUserName.Text))
            {
                result = false;
                labelUsername.ForeColor = Color.Red;
            }

            if (string.IsNullOrEmpty(textBoxPassword.Text))
            {
                result = false;
                labelPassword.ForeColor = Color.Red;
            }

            return result;
        }

        /// <summary>
        /// The casts assume the parent form is a MainForm; empty-string defaults open the login
        /// screen with nothing prefilled.
        /// </summary>
        private void DisplayLoginControl(string username = "", string password = "")
        {
            ((MainForm)ParentForm).DisplayLoginControl(username, password);
        }

        private void DisplayResetPasswordControl(string username = "")
        {
            ((MainForm)ParentForm).DisplayResetPasswordControl(username);
        }

        /// <summary>
        /// The key is sent only while the checkbox is ticked, so text left in a hidden key box is
        /// ignored.
        /// </summary>
        private async Task Register()
        {
            string subKey = checkBoxSubKey.Checked ? textBoxSubscriptionKey.Text : "";
            ExceptionResponse response = await UserClient.RegisterAsync(
                textBoxUserName.Text, textBoxPassword.Text, textBoxDisplayName.Text, subKey);

            if (response == null)
            {
                await Login();
            }
            else
            {
                // For an existing account, OK opens the login screen prefilled with the typed
                // email and password, and Cancel stays here; any other error shows the server's
                // title.
                if ("UsernameAlreadyTaken".Equals(response.type))
                {
                    if (MessageBox.Show(
                        Lang.Translate("V3", "AccountExists"),
                        Lang.Translate("V3", "RegistrationError"),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Error) == DialogResult.OK)
                    {
                        DisplayLoginControl(textBoxUserName.Text, textBoxPassword.Text);
                    }
                }
                else
                {
                    MessageBox.Show(
                        response.title,
                        Lang.Translate("V3", "RegistrationError"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                // Re-enabling after every error lets the user correct the input, since
                // buttonOk_Click disabled the control.
                Enabled = true;
            }
        }

        /// <summary>
        /// Logs in with the credentials just registered; on success MainForm refreshes its user
        /// info and its logo-click handler runs.
        /// </summary>
        private async Task Login()
        {
            bool result = await UserClient.UserLoginAsync(textBoxUserName.Text, textBoxPassword.Text);
            Cursor.Current = Cursors.Default;
            if (result)
            {
                ((MainForm)ParentForm).RefreshUserInfo(true);
                ((MainForm)ParentForm).pictureBoxLogo_Click(this, null);
            }
            else
            {
                ExceptionResponse response = await UserClient.GetUserExistsResponseAsync(
                    textBoxUserName.Text, textBoxPassword.Text);

                // UsernameAlreadyTaken means the account exists, so the password was wrong: that
                // takes the else branch. A null response (no such account) or any other type
                // gives the no-account message.
                if (response == null || !"UsernameAlreadyTaken".Equals(response.type))
                {
                    MessageBox.Show(
                        Lang.Translate("V3", "NoAccountFound"),
                        Lang.Translate("V3", "LoginFailed"),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(
                        Lang.Translate("V3", "WrongPassword").Replace("%RESET%", Lang.Translate("V3", "ForgotPassword")),
                        Lang.Translate("V3", "LoginFailed"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    // Opens the password-reset screen with no email prefilled, after the
                    // wrong-password message.
                    DisplayResetPasswordControl();
                }

                Enabled = true;
            }
        }

        #region Events

        private void buttonLogIn_Click(object sender, EventArgs e)
        {
            DisplayLoginControl();
        }

        /// <summary>
        /// Hover preview of the Login tab: the underline uses the main colour at alpha 127 of 255,
        /// about half opacity. Leaving hides it again.
        /// </summary>
        private void buttonLogIn_MouseEnter(object sender, EventArgs e)
        {
            labelLogInSelection.BackColor
                = (new ArgbColor(ArgbColor.MainColor) { Alpha = 127 }).ToWindowsColor();
            labelLogInSelection.Visible = true;
        }

        private void buttonLogIn_MouseLeave(object sender, EventArgs e)
        {
            labelLogInSelection.BackColor = ArgbColor.MainColor.ToWindowsColor();
            labelLogInSelection.Visible = false;
        }

        /// <summary>
        /// Handles KeyDown for the email, password and subscription key boxes, so Enter goes
        /// through the same validation as clicking OK.
        /// </summary>
        private void textBoxUserName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                buttonOk.PerformClick();
        }

        /// <summary>
        /// Toggles password masking; the icon shows visibility_off while the text is revealed and
        /// visibility while it is masked.
        /// </summary>
        private void buttonPassword_Click(object sender, EventArgs e)
        {
            if (textBoxPassword.UseSystemPasswordChar)
            {
                buttonPassword.BackgroundImage =
                    Resources.visibility_off.ApplyColor(ArgbColor.MainColor);
                textBoxPassword.UseSystemPasswordChar = false;
            }
            else
            {
                buttonPassword.BackgroundImage =
                    Resources.visibility.ApplyColor(ArgbColor.MainColor);
                textBoxPassword.UseSystemPasswordChar = true;
            }
        }

        /// <summary>
        /// Disabling the control blocks a second submit while the request runs; Register and Login
        /// re-enable it on failure.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (InfoValid())
            {
                Enabled = false;
                Cursor.Current = Cursors.WaitCursor;
                Register();
            }
        }

        /// <summary>
        /// The key label and box are shown together only while the box is ticked.
        /// </summary>
        private void checkBoxSubKey_CheckedChanged(object sender, EventArgs e)
        {
            textBoxSubscriptionKey.Visible = checkBoxSubKey.Checked;
            labelSubscriptionKey.Visible = checkBoxSubKey.Checked;
        }

        /// <summary>
        /// A new Font built from the current one keeps its family and size and changes only the
        /// style; leaving resets it to Regular.
        /// </summary>
        private void labelLogin_MouseEnter(object sender, EventArgs e)
        {
            labelLogin.Font = new Font(labelLogin.Font, FontStyle.Underline);
        }

        private void labelLogin_MouseLeave(object sender, EventArgs e)
        {
            labelLogin.Font = new Font(labelLogin.Font, FontStyle.Regular);
        }

        private void labelLogin_Click(object sender, EventArgs e)
        {
            DisplayLoginControl();
        }

        #endregion
    }
}

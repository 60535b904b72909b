/*
 * Drives the full client's account flows through its own controls: tests click menu items and
 * buttons, type into text boxes found by name, and use WaitFor to wait for the view or sign-in
 * state they expect. The constructor signs the machine in, shows one MainForm and starts a timer
 * that answers message boxes. The box texts collect in messages in the order they appeared, so
 * tests read them by index. Account state lives in UserClient's static fields, which the tests
 * also change through direct server calls made with Run. Dispose closes the form and signs the
 * machine in again, so the next test starts from the machine account whatever the last one signed
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Client;
using Common.Client.Models;
using RemoteSupport.Controls;
using RemoteSupport.Forms;
using RemoteSupport.Tests.Api;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// Register, login, password reset, display name and the administration console, from
    /// MainForm's menu against the stand-in server. Message boxes are answered with their default
    /// button and their texts kept in order.
    /// </summary>
    [Collection("Program")]
    public class AccountTests : ProgramTestBase, IDisposable
    {
        /// <summary>
        /// The form opens with no command-line arguments. xUnit builds a new class instance for
        /// each test, so each test gets its own form.
        /// </summary>
        private readonly MainForm form = new MainForm(new CommandLineArguments(new string[0]), false);
        /// <summary>
        /// Texts of the answered boxes, oldest first. Tests index into this list, so an extra box
        /// earlier in a flow shifts every later index.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// A WinForms timer ticks on the thread that pumps messages. It therefore fires both in
        /// WaitFor's DoEvents and inside a message box's own modal loop, which lets it close a box
        /// that is blocking the test thread.
        /// </summary>
        private readonly Timer answerer = new Timer() { Interval = 100 };

        public AccountTests()
        {
            Run(StandIn.SignInMachine);
            answerer.Tick += (sender, e) =>
            {
                // ToList copies the matching forms first, because clicking a box's button closes
                // it and changes Application.OpenForms while the loop runs.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // The text comes from the box's private msgbox_text field, read by reflection
                    // before the click closes the box.
                    messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    // Clicking the accept button gives the box's default answer.
                    box.AcceptButton.PerformClick();
                }
            };
            // Started before the form is shown, so a box raised while the form starts up is
            // answered and recorded too.
            answerer.Start();
            form.Show();
            // Connected as sharer before any test closes the form, so closing disconnects it.
            Assert.True(WaitFor(() => Home && Find<Label>(form, "labelConnectionStatus").Text == "Ready to connect"));
        }

        public void Dispose()
        {
            // Disposing the timer ends its ticks; from here on no box is answered or recorded.
            answerer.Dispose();
            // The form disposes the home panel, and with it the sharer's relay connection, only
            // while the panel is shown.
            form.DisplayHomeControl();
            form.Close();
            form.Dispose();
            // Signs the machine in again, as the constructor does, because a test may have left a
            // registered user signed in.
            Run(StandIn.SignInMachine);
        }

        /// <summary>
        /// True while a panel of that name is visible anywhere in the form; Find with true also
        /// searches nested controls.
        /// </summary>
        private bool Home => form.Controls.Find("tableLayoutPanelHome", true).Any(panel => panel.Visible);

        /// <summary>
        /// Task.Run starts the call on the thread pool, where no WinForms context is captured, so
        /// its awaits do not need the test thread that Wait blocks. A failure comes out of Wait as
        /// an AggregateException.
        /// </summary>
        private static void Run(Func<Task> call) => Task.Run(call).Wait();

        /// <summary>
        /// Menu items are private fields of the form rather than controls in its tree, so they are
        /// read by reflection instead of found by name.
        /// </summary>
        private void Menu(string item) => Field<ToolStripMenuItem>(form, item).PerformClick();

        private void Click(string button) => Find<Button>(form, button).PerformClick();

        private void Type(string box, string text) => Find<TextBox>(form, box).Text = text;

        /// <summary>
        /// Relies on each view being named after its type. It is true only when exactly one such
        /// control exists, and it checks once without waiting.
        /// </summary>
        private bool Shows<T>() where T : System.Windows.Forms.Control => form.Controls.Find(typeof(T).Name, true).Length == 1;

        /// <summary>
        /// Opens the settings button's menu and reads whether the item is available. It then closes
        /// the menu so the next click reaches the form rather than the open menu.
        /// </summary>
        private bool MenuOffers(string item)
        {
            Click("buttonSettings");
            bool offered = Field<ToolStripMenuItem>(form, item).Available;
            Field<ContextMenuStrip>(form, "contextMenuStrip").Close();
            return offered;
        }

        [Fact]
        public void RegisteringFromTheLoginViewSignsTheNewAccountInAndReturnsHome()
        {
            string name = StandIn.NewUserName();
            Assert.True(MenuOffers("toolStripMenuItemLogin"));
            Menu("toolStripMenuItemLogin");
            Click("buttonRegister");
            Assert.True(Shows<RegisterControl>());

            // An entry that is not an email address is refused on the spot: the label turns red
            // and the register view stays.
            Type("textBoxUserName", "not an address");
            Click("buttonOk");
            Assert.Equal(System.Drawing.Color.Red, Find<Label>(form, "labelUsername").ForeColor);
            Assert.True(Shows<RegisterControl>());

            Type("textBoxUserName", name);
            Type("textBoxPassword", "secret");
            Type("textBoxDisplayName", "Ann");
            Click("buttonOk");
            // Polls until the signed-in user is the new account and the home panel is back; the ?.
            // covers the time before user info is loaded.
            Assert.True(WaitFor(() => UserClient.userInfo?.UserName == name && Home));
            Assert.Empty(messages);
            // Once a user is signed in, the menu offers neither login nor the anonymous name edit.
            Assert.False(MenuOffers("toolStripMenuItemLogin"));
            Assert.False(MenuOffers("toolStripMenuItemEdit"));
        }

        [Fact]
        public void RegisteringATakenNameOffersTheLoginViewPrefilledAndAKeyIsRefused()
        {
            string name = StandIn.NewUserName();
            // Registers the name through the client first, so the form's own registration finds it
            // taken.
            Run(() => UserClient.RegisterAsync(name, "secret", "Ann"));
            form.DisplayRegisterControl(name);
            Type("textBoxPassword", "secret");
            // With the key box checked, the key is checked first, and its refusal stops the flow
            // before the account is looked at.
            Find<CheckBox>(form, "checkBoxSubKey").Checked = true;
            Type("textBoxSubscriptionKey", "SOME-KEY");
            Click("buttonOk");
            // The OK button being enabled again marks the end of the request, so the state is read
            // only after the form has handled the answer.
            Assert.True(WaitFor(() => messages.Count == 1 && Find<Button>(form, "buttonOk").Enabled));
            Assert.Equal("This subscription key is not valid.", messages[0]);

            // Without a key, the taken name leads to the translated AccountExists message and the
            // login view. The name and password typed in the register view are carried across.
            Find<CheckBox>(form, "checkBoxSubKey").Checked = false;
            Click("buttonOk");
            Assert.True(WaitFor(() => Shows<LoginControl>()));
            Assert.Equal(Lang.Translate("V3", "AccountExists"), messages[1]);
            Assert.Equal(name, Find<TextBox>(form, "textBoxUserName").Text);
            Assert.Equal("secret", Find<TextBox>(form, "textBoxPassword").Text);
        }

        [Fact]
        public void AWrongPasswordLeadsToTheResetViewWhoseTokenSetsTheNewPassword()
        {
            string name = StandIn.NewUserName();
            Run(() => UserClient.RegisterAsync(name, "old", "Ann"));
            Menu("toolStripMenuItemLogin");
            Type("textBoxUserName", name);
            Type("textBoxPassword", "wrong");
            // A wrong password moves to the reset view, with the user name carried across.
            Click("buttonOk");
            Assert.True(WaitFor(() => Shows<ResetPasswordControl>()));
            Assert.Equal("Wrong password. Forgot password?", messages.Single());
            Assert.Equal(name, Find<TextBox>(form, "textBoxUserName").Text);

            Click("buttonSendToken");
            // labelInfo gets text once the send-token request has been answered, so the test waits
            // for that before it types.
            Assert.True(WaitFor(() => Find<Label>(form, "labelInfo").Text != ""));
            Type("textBoxToken", "not the token");
            Type("textBoxPassword", "new");
            // A token the server did not issue is refused with a message, and the view stays open
            // for another try.
            Click("buttonOk");
            Assert.True(WaitFor(() => messages.Count == 2));
            Assert.Equal("This reset link is not valid.", messages[1]);

            // The real token is fetched off the UI thread; Result blocks until it arrives.
            Type("textBoxToken", Task.Run(() => StandIn.ResetToken(name)).Result);
            Click("buttonOk");
            // OK is clicked in the login view without typing anything, yet the sign-in succeeds.
            // So the view returns with the new credentials already filled in.
            Assert.True(WaitFor(() => Shows<LoginControl>()));
            Click("buttonOk");
            Assert.True(WaitFor(() => UserClient.userInfo?.UserName == name && Home));
        }

        /// <summary>
        /// The stand-in answers UsernameAlreadyTaken for an existing account: that means a wrong
        /// password, in the login view as in the register view's own sign-in.
        /// </summary>
        [Fact]
        public void ALoginFailureTellsAnUnknownAccountFromAWrongPassword()
        {
            Menu("toolStripMenuItemLogin");
            Type("textBoxUserName", StandIn.NewUserName());
            Type("textBoxPassword", "secret");
            // An address with no account gets its own message, while a wrong password leads to the
            // reset view.
            Click("buttonOk");
            Assert.True(WaitFor(() => messages.Count == 1 && Find<Button>(form, "buttonOk").Enabled));
            Assert.Equal("No account was found with this email address.", messages[0]);

            string name = StandIn.NewUserName();
            Run(() => UserClient.RegisterAsync(name, "secret", "Ann"));
            form.DisplayRegisterControl(name);
            Type("textBoxPassword", "wrong");
            var register = Find<RegisterControl>(form, "RegisterControl");
            // Login is private, so reflection calls it to run the register view's own sign-in path
            // with the wrong password.
            typeof(RegisterControl).GetMethod("Login", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(register, null);
            Assert.True(WaitFor(() => Shows<ResetPasswordControl>()));
            Assert.Equal("Wrong password. Forgot password?", messages[1]);
        }

        [Fact]
        public void TheMachineUsersNewDisplayNameReachesTheApi()
        {
            // The random suffix makes the name differ from any earlier run's, so the poll below
            // cannot pass on a stale value.
            string name = "Desk " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.True(MenuOffers("toolStripMenuItemEdit"));
            Menu("toolStripMenuItemEdit");
            // A name made only of spaces is not saved: the edit view stays open.
            Type("textBoxDisplayName", "  ");
            Click("buttonSave");
            Assert.True(Shows<AnonymousEditControl>());

            Type("textBoxDisplayName", name);
            Click("buttonSave");
            Assert.True(Home);
            Assert.True(WaitFor(() =>
            {
                // Each poll reloads user info from the server, so the check sees what the API
                // stored, not only the local copy.
                Run(UserClient.RefreshUserInfoAsync);
                return UserClient.userInfo.DisplayName == name;
            }));

            // Without user info (not loaded yet), the name is saved all the same.
            Menu("toolStripMenuItemEdit");
            UserClient.userInfo = null;
            Type("textBoxDisplayName", name + " 2");
            Click("buttonSave");
            Assert.True(Home);
            // Saving loads user info again: it is no longer null and carries the new name.
            Assert.True(WaitFor(() => UserClient.userInfo?.DisplayName == name + " 2"));
        }

        /// <summary>
        /// Mono's WebBrowser has no engine, so the trial page is not seen: the trial branch is the
        /// one that neither shows an error nor closes the console, unlike the refusal after the trial.
        /// </summary>
        [Fact]
        public void TheAdministrationConsoleTakesTheTrialBranchForAnUnpaidAccountAndRefusesAfterTheTrial()
        {
            string name = StandIn.NewUserName();
            // Registers and signs in a fresh account that has not paid, then fetches its user info
            // and computer so the trial flag reflects the server.
            Run(async () =>
            {
                await UserClient.RegisterAsync(name, "secret", "Ann");
                Assert.True(await UserClient.UserLoginAsync(name, "secret"));
                await UserClient.RefreshUserInfoAsync();
                await UserClient.GetCurrentComputerAsync();
            });
            Assert.True(MainForm.IsTrial);
            Menu("toolStripMenuItemAdministration");
            var console = Application.OpenForms.OfType<AdministrationForm>().Single();
            // The expected outcome is that nothing happens, so this wait runs its full two seconds
            // and its result is ignored. The asserts below then check that no message came and the
            // console stayed open.
            WaitFor(() => messages.Count > 0 || !console.Visible, 2);
            Assert.Empty(messages);
            Assert.True(console.Visible);
            console.Close();

            // The ID is read before the try block, so the finally block can undo the change even
            // when an assertion fails.
            string id = UserClient.currentComputerInfo.RemoteSupportId;
            try
            {
                Run(async () =>
                {
                    // Moves the computer's trial start back by 20 on the server, then fetches the
                    // computer again so IsTrial is read anew.
                    await StandIn.MoveTrialStartBack(id, 20);
                    await UserClient.GetCurrentComputerAsync();
                });
                Assert.False(MainForm.IsTrial);
                Menu("toolStripMenuItemAdministration");
                // After the trial, the console closes itself and exactly one refusal message is
                // shown.
                Assert.True(WaitFor(() => !Application.OpenForms.OfType<AdministrationForm>().Any()));
                Assert.Contains("You are not authorized", messages.Single());
            }
            finally
            {
                Run(async () =>
                {
                    // Moves the trial start forward by the same amount and fetches the computer
                    // again, undoing the change for later tests.
                    await StandIn.MoveTrialStartBack(id, -20);
                    await UserClient.GetCurrentComputerAsync();
                });
            }
        }
    }
}

/*
 * Drives the full client and the light client through sessions in one process: a main form's own
 * sharer panel takes this computer's room, a viewer form joins it by ID and password, and the
 * tests assert what each side shows. Helpers wait for a visible form of a type, show a main form
 * and wait until it is ready, connect through the home panel, and type into a chat box. Each test
 * closes what it opened, and Dispose closes any form still open so a failing test leaves nothing
 * for OpenForm to find in the next one.
 */
using Common.Client;
using Common.Client.Messages;
using Common.Client.Models;
using RemoteSupport.Forms;
using RemoteSupport.Tests.Relay;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// Sessions between the program's own sharer panel and a viewer, in one process, through the
    /// stand-in relay: the room is this computer's ID.
    /// </summary>
    [Collection("Program")]
    public class SessionTests : ProgramTestBase, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the forms context is set up afresh before
        /// every test.
        /// </summary>
        public SessionTests()
        {
            UseFormsContext();
        }

        /// <summary>
        /// A failed test leaves no window behind for the next one to find.
        /// </summary>
        public void Dispose()
        {
            // The list is copied first because each Close removes a form from
            // Application.OpenForms, and enumerating that collection while it shrinks would throw.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
        }

        private static T OpenForm<T>() where T : Form
        {
            T found = null;
            // The lambda assigns found on every check, so once the wait succeeds it holds the
            // first visible form of type T; on timeout the message names the type.
            Assert.True(WaitFor(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null), typeof(T).Name + " not open");
            return found;
        }

        private static MainForm ShowReadyMainForm(params string[] args)
        {
            var form = new MainForm(new CommandLineArguments(args), false);
            form.Show();
            Label status = Find<Label>(form, "labelConnectionStatus");
            // Ready means two things at once: the sharer panel's ID label has left its "-"
            // placeholder and the status reads "Ready to connect"; on timeout the assertion shows
            // the status text it got instead.
            Assert.True(WaitFor(() => Find<Label>(form.sharerControl, "labelId").Text != "-" && status.Text == "Ready to connect"), status.Text);
            return form;
        }

        /// <summary>
        /// Connects through the home panel to this computer's own room.
        /// </summary>
        private static ViewerForm Connect(MainForm form, string password)
        {
            // Copying the panel's own ID makes the viewer join the very room this process is
            // sharing.
            Find<TextBox>(form, "textBoxPartnerId").Text = Find<Label>(form.sharerControl, "labelId").Text;
            Find<TextBox>(form, "textBoxPartnerPassword").Text = password;
            Find<Button>(form, "buttonConnect").PerformClick();
            return OpenForm<ViewerForm>();
        }

        private static void Chat(Form form, string text)
        {
            Find<TextBox>(form, "textBoxMessage").Text = text;
            Find<Button>(form, "buttonSend").PerformClick();
        }

        [Fact]
        public void RightPasswordOpensTheSharerFormWhichSendsFramesAndInfoAndTheChatCrossesBothWays()
        {
            using (MainForm form = ShowReadyMainForm())
            {
                ViewerForm viewer = Connect(form, SharerCredentials.MyPassword);
                SharerForm sharer = OpenForm<SharerForm>();
                // More than two frames together with a shown image prove frames keep arriving, not
                // only a first one.
                Assert.True(WaitFor(() => Field<int>(viewer, "nbFrames") > 2 && Find<PictureBox>(viewer, "pictureBoxScreen").Image != null));
                // The image is as wide as the primary screen, so frames arrive at full width
                // rather than scaled down.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Width, Find<PictureBox>(viewer, "pictureBoxScreen").Image.Width);

                ListView info = Find<ListView>(viewer, "sharerInfoListView");
                Assert.True(WaitFor(() => info.Groups.Count == 2));
                // Single fails on no match and on more than one, so the Computer group must hold
                // exactly one Screen size row.
                ListViewItem size = info.Items.Cast<ListViewItem>().Single(item => item.Group.Header == "Computer" && item.Text == "Screen size");
                // For a 1920 by 1080 primary screen the expected text is "1920 x 1080".
                Assert.Equal(Screen.PrimaryScreen.Bounds.Width + " x " + Screen.PrimaryScreen.Bounds.Height, size.SubItems[1].Text);

                Chat(viewer, "hello sharer");
                // Chat lines carry a username prefix, so only the ": text" part is matched.
                Assert.True(WaitFor(() => Find<TextBox>(sharer, "textBoxChat").Text.Contains(": hello sharer")));
                Chat(sharer, "hello viewer");
                Assert.True(WaitFor(() => Find<TextBox>(viewer, "textBoxChat").Text.Contains(": hello viewer")));

                viewer.Close();
                // Closing the viewer must also close the sharer's form before the main form goes.
                Assert.True(WaitFor(() => !form.sharerControl.isSharerFormOpen()));
                form.Close();
            }
        }

        [Fact]
        public void SwitchesConnectAtStartAndAWrongPasswordShowsTheRelaysTextAndNoSharerForm()
        {
            // The light client starts first, so its sharer panel holds this computer's room before
            // the main form is created.
            using (var lightClient = new LightClientForm())
            {
                lightClient.Show();
                Assert.True(WaitFor(() => Find<Label>(lightClient, "labelConnectionStatus").Text == "Ready to connect"));
                string id = Find<Label>(lightClient.sharerControl, "labelId").Text;
                // Seeding the history with the same ID lets the checks below see that connecting
                // again keeps it first and adds no duplicate.
                Common.Client.Settings.GlobalSettings.LastConnections = id;
                // The /id and /password switches make the main form connect at start without a
                // click, here with a wrong password.
                using (var form = new MainForm(new CommandLineArguments(new[] { "/id", id, "/password", "wrong" }), false))
                {
                    form.Show();
                    ViewerForm viewer = OpenForm<ViewerForm>();
                    Assert.True(WaitFor(() => Find<Label>(viewer, "labelStatus").Text == Lang.Translate("V3", "InvalidPassword")));
                    // The refused viewer never caused the light client's sharer to open a form.
                    Assert.False(lightClient.sharerControl.isSharerFormOpen());
                    Assert.StartsWith(id, Common.Client.Settings.GlobalSettings.LastConnections);
                    // Assert.Single with a predicate passes only if exactly one suggestion equals
                    // the ID.
                    Assert.Single(Find<TextBox>(form, "textBoxPartnerId").AutoCompleteCustomSource.Cast<string>(), suggestion => suggestion == id);

                    // The refused session sends nothing, so no file is said to be sent.
                    var sending = viewer.SendFileAsync("RemoteSupport-version.txt");
                    // The send has to finish before the chat is read, or the check below could
                    // pass before anything would have been written.
                    Assert.True(WaitFor(() => sending.IsCompleted));
                    Assert.DoesNotContain("RemoteSupport-version.txt", Find<TextBox>(viewer, "textBoxChat").Text);
                    viewer.Close();
                    form.Close();
                }
                lightClient.Close();
            }
        }

        [Fact]
        public void SentFileIsSavedOnTheSharerSideAndBlockInputShowsTheBlockInputForm()
        {
            using (MainForm form = ShowReadyMainForm())
            {
                ViewerForm viewer = Connect(form, SharerCredentials.MyPassword);
                SharerForm sharer = OpenForm<SharerForm>();
                // A GUID in "N" form, 32 hex digits without hyphens, gives a name that no earlier
                // run left behind.
                string source = Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid().ToString("N") + ".txt");
                File.WriteAllText(source, "file content");
                // The destination is asked of the sharer's own upload helper before sending, so
                // the test knows where the file lands and can delete it afterwards.
                string received = Field<Common.Client.NetworkManager>(form.sharerControl, "networkManager").fileUploadHelper.GetDestinationFilePath(source);
                try
                {
                    var sending = viewer.SendFileAsync(source);
                    // All three must hold: the send finished, the file exists at the destination,
                    // and the sharer's chat names that path.
                    Assert.True(WaitFor(() => sending.IsCompleted && File.Exists(received) && Find<TextBox>(sharer, "textBoxChat").Text.Contains(received)));
                    Assert.Equal("file content", File.ReadAllText(received));
                }
                finally
                {
                    // Both files are deleted even when an assertion above fails.
                    File.Delete(source);
                    File.Delete(received);
                }

                // The button toggles: the first click opens the block-input form, the second
                // removes it, which the wait sees as disposal.
                Find<Button>(viewer, "buttonBlockInput").PerformClick();
                BlockInputForm blockInput = OpenForm<BlockInputForm>();
                Find<Button>(viewer, "buttonBlockInput").PerformClick();
                Assert.True(WaitFor(() => blockInput.IsDisposed));

                viewer.Close();
                Assert.True(WaitFor(() => !form.sharerControl.isSharerFormOpen()));
                form.Close();
            }
        }

        [Fact]
        public void SecondSharerPanelForAComputerAlreadySharingShowsTheRelaysReasonAndTheFirstStillShares()
        {
            // The main form's sharer panel holds this computer's room first; the second panel then
            // asks for the same room.
            using (MainForm form = ShowReadyMainForm())
            using (var second = new LightClientForm())
            {
                second.Show();
                Label status = Find<Label>(second, "labelConnectionStatus");
                // The expected text is taken from CannotConnectMessage itself rather than written
                // out.
                string reason = new CannotConnectMessage(CannotConnectReason.SharerAlreadyExist).GetTextReason();
                Assert.True(WaitFor(() => status.Text == reason), status.Text);
                // The connection-state timer ticks every second and leaves the reason in place.
                Assert.False(WaitFor(() => status.Text != reason, 3));

                // A viewer with the right password must reach the first panel, which opens its
                // sharer form, while the second panel stays without one.
                using (var viewer = new Party(ConnectionInfo.ConnectionRole.Viewer, Find<Label>(form.sharerControl, "labelId").Text, "Val", SharerCredentials.MyPassword))
                {
                    OpenForm<SharerForm>();
                    Assert.False(second.sharerControl.isSharerFormOpen());
                }
                second.Close();
                form.Close();
            }
        }

        [Fact]
        public void ClosingTheLightClientDuringASessionWaitsUntilTheSharerFormIsClosed()
        {
            using (var form = new LightClientForm())
            {
                form.Show();
                Assert.True(WaitFor(() => Find<Label>(form, "labelConnectionStatus").Text == "Ready to connect"));
                using (var viewer = new Party(ConnectionInfo.ConnectionRole.Viewer, Find<Label>(form.sharerControl, "labelId").Text, "Val", SharerCredentials.MyPassword))
                {
                    OpenForm<SharerForm>();
                    // Starts true, so the assertion fails unless the Disposed handler ran and saw
                    // the sharer form already closed.
                    bool sharerFormOpenAtClose = true;
                    form.Disposed += (sender, e) => sharerFormOpenAtClose = form.sharerControl.isSharerFormOpen();

                    // Closing during a session must close the sharer form before the light client
                    // is disposed; the viewer is then told the sharer left.
                    form.Close();
                    Assert.True(WaitFor(() => form.IsDisposed));
                    Assert.False(sharerFormOpenAtClose);
                    viewer.WaitFor<SharerHasLeftMessage>();
                }
            }
        }
    }
}

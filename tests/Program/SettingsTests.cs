/*
 * Opens the full client's settings from its menu and checks each tab against the test API, relay
 * and service registry. OpenSettings shows the main form, waits until the home panel is visible
 * and clicks the settings menu item; OpenTab clicks a tab's button and reads whatever panel sits
 * at column 2, row 0 of the settings layout. Tests that change global settings (signature key,
 * unattended access, wake-on-LAN) put them back in finally blocks, and Close returns to the home
 * panel before closing the form so its sharer does not stay in this computer's room.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralizedAPI.Reports;
using Common.Client;
using Common.Client.Messages;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Windows.Helpers;
using RemoteSupport.Controls;
using RemoteSupport.Forms;
using RemoteSupport.Tests.Api;
using RemoteSupport.Tests.Relay;
using Xunit;
using Role = Common.Client.Models.ConnectionInfo.ConnectionRole;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// The settings tabs, opened from the full client's menu, against the stand-ins.
    /// </summary>
    [Collection("Program")]
    public class SettingsTests : ProgramTestBase
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the forms context is set up before every
        /// test.
        /// </summary>
        public SettingsTests()
        {
            UseFormsContext();
        }

        private static MainForm NewMainForm() => new MainForm(new CommandLineArguments(new string[0]), false);

        private static SettingsControl OpenSettings(MainForm form)
        {
            form.Show();
            // The menu is clicked only once the home panel shows, so the settings open over a form
            // that has finished loading.
            Assert.True(WaitFor(() => Field<TableLayoutPanel>(form, "tableLayoutPanelHome").Visible));
            Field<ToolStripMenuItem>(form, "toolStripMenuItemSettings").PerformClick();
            // The settings control is looked up by its name "SettingsControl", not by its type.
            return Find<SettingsControl>(form, "SettingsControl");
        }

        /// <summary>
        /// Back home first: a home panel out of the form would not be disposed with it, and its
        /// sharer would stay in this computer's room.
        /// </summary>
        private static void Close(MainForm form)
        {
            Find<Button>(form, "buttonBack").PerformClick();
            form.Close();
        }

        private static T OpenTab<T>(SettingsControl settings, string button) where T : System.Windows.Forms.Control
        {
            Find<Button>(settings, button).PerformClick();
            // The tab panel sits at column 2, row 0; if that cell is empty the cast yields null
            // and the type assertions of the callers fail.
            return (T)Field<TableLayoutPanel>(settings, "tableLayoutPanelMain").GetControlFromPosition(2, 0);
        }

        [Fact]
        public void EachTabOpensItsPanel()
        {
            using (var form = NewMainForm())
            {
                var settings = OpenSettings(form);
                // General is the tab shown when the settings open, before any button is clicked.
                Assert.IsType<GeneralSettingsControl>(Field<TableLayoutPanel>(settings, "tableLayoutPanelMain").GetControlFromPosition(2, 0));
                Assert.IsType<UnattendedControl>(OpenTab<UnattendedControl>(settings, "buttonUnattended"));
                // The button named buttonUpdate opens the reporting panel.
                Assert.IsType<ReportingControl>(OpenTab<ReportingControl>(settings, "buttonUpdate"));
                Assert.IsType<ComputerInfoControl>(OpenTab<ComputerInfoControl>(settings, "buttonComputerDetails"));
                Assert.IsType<CustomizationControl>(OpenTab<CustomizationControl>(settings, "buttonCustomization"));
                // Going back to General after the other tabs shows a tab can be opened again.
                Assert.IsType<GeneralSettingsControl>(OpenTab<GeneralSettingsControl>(settings, "buttonGeneral"));
                Close(form);
            }
        }

        [Fact]
        public void UnattendedNeedsAPasswordThenRunsTheServiceAndWakeOnLanReachesTheApi()
        {
            // The service stand-ins keep each service in a file of the working folder.
            if (Directory.Exists(Path.Combine("settings", "services"))) Directory.Delete(Path.Combine("settings", "services"), true);
            // Each service's state is read back as text from this file.
            string service = Path.Combine("settings", "services", "RemoteSupportSystem-Service");
            // Kept so the key can be restored after the test sets it to a value the API refuses.
            string signatureKey = GlobalSettings.SignatureKey;
            using (var form = NewMainForm())
            {
                var unattended = OpenTab<UnattendedControl>(OpenSettings(form), "buttonUnattended");
                var enable = Find<Button>(unattended, "buttonEnable");
                var password = Find<TextBox>(unattended, "textBoxPassword");
                var wakeOnLan = Find<CheckBox>(unattended, "checkBoxWakeOnLanEnabled");
                try
                {
                    password.Text = "";
                    // With an empty password the button only opens a dialog with the matching
                    // text; nothing is enabled, no service file is written and the wake-on-LAN box
                    // stays disabled.
                    Assert.Equal(Lang.Translate("V3", "UnattendedPasswordIsEmpty"), CloseDialogOpenedBy(enable.PerformClick));
                    Assert.False(UnattendedServiceHelper.IsEnabled);
                    Assert.False(File.Exists(service));
                    Assert.False(wakeOnLan.Enabled);

                    password.Text = "s3cret";
                    // With a password the click registers and starts the service at once, and the
                    // button and description switch to their enabled texts.
                    enable.PerformClick();
                    Assert.True(UnattendedServiceHelper.IsEnabled);
                    Assert.Contains("state=RUNNING", File.ReadAllText(service));
                    Assert.Equal(Lang.Translate("V3", "DisableUnattendedAccess"), enable.Text);
                    Assert.Equal(Lang.Translate("V3", "UnattendedAccessEnabled"), Find<Label>(unattended, "labelDescr").Text);

                    // The setting is stored only once the API has taken the change.
                    wakeOnLan.Checked = true;
                    // Checking the box is stored as true once the API accepts the change.
                    Assert.True(GlobalSettings.Unattended.IsWakeOnLanEnabled);
                    GlobalSettings.SignatureKey = "refused";
                    // With the key set to "refused" the unchecking opens the failure dialog and
                    // the stored value stays true.
                    Assert.Equal(Lang.Translate("V3", "UpdateWolInfoFailedDescription"), CloseDialogOpenedBy(() => wakeOnLan.Checked = false));
                    Assert.True(GlobalSettings.Unattended.IsWakeOnLanEnabled);
                    // Restored right away so the rest of the test signs its requests with the
                    // saved key again.
                    GlobalSettings.SignatureKey = signatureKey;

                    // The dialog's help label is read before the dialog is closed, and must hold
                    // the wake-on-LAN help text.
                    Assert.Equal(Lang.Translate("V3", "WakeOnLanHelp"),
                        CloseDialogOpenedBy(() => Click(Find<PictureBox>(unattended, "pictureBoxWolInfo")), dialog => Find<Label>(dialog, "labelHelp").Text));

                    enable.PerformClick();
                    Assert.False(UnattendedServiceHelper.IsEnabled);
                    // Disabling stops the service but keeps its file, which the next step relies
                    // on.
                    Assert.Contains("state=STOPPED", File.ReadAllText(service));
                    Assert.Equal(Lang.Translate("V3", "UnattendedAccessDisabled"), Find<Label>(unattended, "labelDescr").Text);

                    // Enabled again, the service registered before is started again.
                    enable.PerformClick();
                    Assert.True(UnattendedServiceHelper.IsEnabled);
                    Assert.Contains("state=RUNNING", File.ReadAllText(service));
                }
                finally
                {
                    // These run even when an assertion fails, so later tests start with the saved
                    // key, the service disabled and wake-on-LAN off.
                    GlobalSettings.SignatureKey = signatureKey;
                    UnattendedServiceHelper.Disable();
                    GlobalSettings.Unattended.IsWakeOnLanEnabled = false;
                }
                Close(form);
            }
        }

        [Fact]
        public void ReportingShowsTheRecordedSessionsAndStoresAChangedComment()
        {
            // A session in this computer's room, recorded by the stand-in relay.
            Task.Run(StandIn.SignInMachine).Wait();
            // The room is the ID the API holds for the current computer, the same room the
            // settings report covers.
            string room = Task.Run(UserClient.GetCurrentComputerAsync).Result.RemoteSupportId;
            using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
            using (var viewer = new Party(Role.Viewer, room, "Val", "pw1"))
            {
                viewer.WaitForJoin("Val");
                viewer.Network.Disconnect();
                // Waiting for the sharer to see no viewer left ensures the session has ended
                // before the report is read.
                sharer.WaitFor<NoViewerLeftRelayMessage>();
            }
            // Last picks the final matching session in the report's order, so sessions recorded
            // earlier for this room are skipped.
            DetailedSession recorded = Task.Run(() => UserClient.GetReport()).Result.Last(s => s.RemoteSupportId == room);

            using (var form = NewMainForm())
            {
                var overview = OpenTab<ReportingControl>(OpenSettings(form), "buttonUpdate");
                var week = Task.Run(() => UserClient.GetSumUpReport("last7days")).Result;
                var month = Task.Run(() => UserClient.GetSumUpReport("last30days")).Result;
                // Only the 30-day count is waited on; the 7-day label is then read directly and
                // must already be filled.
                Assert.True(WaitFor(() => Find<Label>(overview, "labelSessions30").Text == month.TotalSessions.ToString()));
                Assert.Equal(week.TotalSessions.ToString(), Find<Label>(overview, "labelSessions7").Text);

                Find<Button>(overview, "buttonAccessFull").PerformClick();
                // Exactly one reporting form must be open; the using block disposes it even when
                // an assertion fails.
                using (var report = Application.OpenForms.OfType<ReportingForm>().Single())
                {
                    var grid = Find<DataGridView>(report, "dataGridViewSessions");
                    Assert.True(WaitFor(() => grid.Rows.Count > 0));
                    // Each row's Tag holds its DetailedSession, so the row is found by the
                    // recorded session's Id.
                    var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((DetailedSession)r.Tag).Id == recorded.Id);
                    // The start is shown in local time with the general short "g" format, date and
                    // time without seconds.
                    Assert.Equal(recorded.StartedAt.ToLocalTime().ToString("g"), row.Cells["columnStart"].Value);
                    // Participants are listed by username, joined with ", ".
                    Assert.Equal("Sam, Val", row.Cells["columnParticipants"].Value);

                    row.Cells["columnComment"].Value = "Printer set up";
                    // Editing the cell is enough to store the comment; the report is fetched again
                    // until it carries the new text.
                    Assert.True(WaitFor(() => Task.Run(() => UserClient.GetReport()).Result.Single(s => s.Id == recorded.Id).Comment == "Printer set up"));
                    report.Close();
                }
                Close(form);
            }
        }

        [Fact]
        public void ComputerInfoListsTheTemplateWithComputedValuesAndCopiesThem()
        {
            using (var form = NewMainForm())
            {
                var info = OpenTab<ComputerInfoControl>(OpenSettings(form), "buttonComputerDetails");
                var list = Find<ListView>(info, "sharerInfoListView");
                // The groups come in this order: Computer, then Program.
                Assert.Equal(new[] { "Computer", "Program" }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                // Single fails if a key is missing or listed twice.
                string Value(string key) => list.Items.Cast<ListViewItem>().Single(i => i.Text == key).SubItems[1].Text;
                // The size spans the whole virtual screen, every monitor together.
                Assert.Equal($"{SystemInformation.VirtualScreen.Width} x {SystemInformation.VirtualScreen.Height}", Value("Screen size"));
                // The version shown is the first line of the version file in the working folder.
                Assert.Equal(File.ReadLines("RemoteSupport-version.txt").First(), Value("Version"));
                // Unattended access is expected off here, so the value reads "no".
                Assert.Equal("no", Value("Unattended access"));
                Assert.Equal(Lang.Translate("V3", "ComputerInfo"), Find<Label>(info, "SystemInfoLabel").Text);

                Click(Find<PictureBox>(info, "pictureBoxCopy"));
                // The copied text puts each group's header over a line of dashes, then one "Key:
                // value" line per item.
                Assert.Contains("Program-----------------" + Environment.NewLine + "Version: " + Value("Version"), Clipboard.GetText());
                Close(form);
            }
        }
    }
}

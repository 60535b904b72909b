/*
 * Opens the full and light client forms as the program does and checks what they show: the ID and
 * password the server assigned, the light client's menu views, and the language switch. Each test
 * first installs the WinForms synchronization context. Find then waits for panels that appear only
 * after the form's background sign-in ends.
 */
using Common.Client;
using Common.Client.Models;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// The program's forms, opened as the program opens them, against the stand-in server.
    /// </summary>
    [Collection("Program")]
    public class FormTests : ProgramTestBase
    {
        [Fact]
        public void FullClientShowsTheIdAndPasswordTheServerGaveAndAReadyStatus()
        {
            UseFormsContext();
            using (var form = new MainForm(new CommandLineArguments(new string[0]), false))
            {
                form.Show();
                Label id = Find<Label>(form, "labelId");
                Label status = Find<Label>(form, "labelConnectionStatus");
                // Waits for the ID label to change from "-" and for the ready status. The failure
                // message shows the label texts last seen.
                Assert.True(WaitFor(() => id.Text != "-" && status.Text == "Ready to connect"), $"id '{id.Text}', status '{status.Text}'");

                // The ID is compared with the one the server reports for this computer, fetched
                // off the UI thread.
                Assert.Equal(Task.Run(UserClient.GetCurrentComputerAsync).Result.RemoteSupportId, id.Text);
                Assert.Equal(SharerCredentials.MyPassword, Find<Label>(form, "labelPassword").Text);
                Assert.True(Find<TableLayoutPanel>(form, "tableLayoutPanelPartner").Visible);
                form.Close();
            }
        }

        [Fact]
        public void LightClientMenuShowsSettingsAndUnattendedAndBackReturnsToTheSharerPanel()
        {
            UseFormsContext();
            using (var form = new LightClientForm())
            {
                form.Show();
                // The menu opens only from its button.
                Assert.False(Field<ContextMenuStrip>(form, "contextMenuStrip").Visible);
                // The sharer panel comes in once the sign-in ends.
                var sharer = Find<SharerControl>(form, "SharerControl");
                Label title = Find<Label>(form, "labelSettings");

                Field<ToolStripMenuItem>(form, "toolStripMenuItemSettings").PerformClick();
                Assert.True(Find<GeneralSettingsControl>(form, "GeneralSettingsControl").Visible);
                // The light client's settings hide the auto-update box, which the full client
                // shows in the language test below.
                Assert.False(Find<CheckBox>(form, "checkBoxAutoUpdate").Visible);
                Assert.False(sharer.Visible);
                Assert.Equal("Settings", title.Text);

                // The Unattended view replaces the general settings, which are removed from the
                // form, not just hidden.
                Field<ToolStripMenuItem>(form, "toolStripMenuItemUnattended").PerformClick();
                Assert.True(Find<UnattendedControl>(form, "UnattendedControl").Visible);
                // Controls.Find is called directly here, since Find would wait its full time for a
                // control that should be absent.
                Assert.Empty(form.Controls.Find("GeneralSettingsControl", true));
                Assert.Equal("Unattended", title.Text);

                Find<Button>(form, "buttonBack").PerformClick();
                Assert.True(sharer.Visible);
                // Back removes the Unattended view and shows the sharer panel again.
                Assert.Empty(form.Controls.Find("UnattendedControl", true));
                form.Close();
            }
        }

        [Fact]
        public void LanguageSwitchInTheFullClientSettingsTranslatesTheFormAgain()
        {
            UseFormsContext();
            using (var form = new MainForm(new CommandLineArguments(new string[0]), false))
            {
                form.Show();
                Assert.True(WaitFor(() => Find<TableLayoutPanel>(form, "tableLayoutPanelHome").Visible));
                Field<ToolStripMenuItem>(form, "toolStripMenuItemSettings").PerformClick();
                Assert.True(Find<CheckBox>(form, "checkBoxAutoUpdate").Visible);
                ComboBox languages = Find<ComboBox>(form, "comboBoxLanguage");
                try
                {
                    // Single fails unless exactly one listed language has the code fr.
                    languages.SelectedItem = languages.Items.Cast<Lang>().Single(lang => lang.Code == "fr");

                    Assert.Equal("fr", Lang.Current);
                    Assert.Equal("Paramètres", Find<Label>(form, "labelSettings").Text);
                    Assert.Equal("Général", Find<Button>(form, "buttonGeneral").Text);
                    Assert.Equal("Langue", Find<Label>(form, "labelLanguage").Text);

                    // Back to the home panel, which has also been translated again, not only the
                    // settings view.
                    Find<Button>(form, "buttonBack").PerformClick();
                    Assert.True(Find<TableLayoutPanel>(form, "tableLayoutPanelHome").Visible);
                    Assert.Equal("Votre ID", Find<Label>(form, "labelIdTitle").Text);
                    Assert.Equal("Contrôler un ordinateur distant", Find<Label>(form, "labelPartnerTitle").Text);
                }
                finally
                {
                    // The language is process-wide, so it is set back to English for later tests,
                    // even after a failed assertion.
                    Lang.Current = "en";
                }
                form.Close();
            }
        }
    }
}

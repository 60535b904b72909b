/*
 * Exercises the full client's customization tab. Edits in its text boxes update a live preview
 * form, Generate writes a branded copy of the program, and ApplyCustomization reads that copy's
 * branding back into Product and ArgbColor. The branding lives in static members, so the fields
 * capture their values when the test object is built. Dispose then restores them and deletes every
 * file and the customization folder a test may write. Dialogs raised by Generate are answered from
 * a timer that ticks inside their modal loops.
 */
using Common.Client;
using Common.Client.Models;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// Settings > Customization of the full client: the preview, and a generated client's start.
    /// </summary>
    [Collection("Program")]
    public class CustomizationTests : ProgramTestBase, IDisposable
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// Fixed names under the temporary folder, so Dispose can delete them whether or not a test
        /// wrote them.
        /// </summary>
        private readonly string exePath = Path.Combine(Path.GetTempPath(), "CustomizationTest.exe");
        private readonly string logoPath = Path.Combine(Path.GetTempPath(), "CustomizationTest.png");
        private readonly string explorerLog = Path.Combine(Path.GetTempPath(), "CustomizationTest-explorer.log");
        /// <summary>
        /// Captured before any test changes the branding, so Dispose can put it back.
        /// </summary>
        private readonly string name = Product.Name;
        private readonly string subtitle = Product.Subtitle;
        private readonly ArgbColor color = ArgbColor.MainColor;

        public CustomizationTests()
        {
            UseFormsContext();
            // Dispose runs first to clear leftovers of an earlier interrupted run. It only
            // restores the values captured just above.
            Dispose();
            // A blank 300 by 60 image; the tests look for that size wherever the logo should
            // arrive.
            using (var logo = new Bitmap(300, 60))
                logo.Save(logoPath, ImageFormat.Png);
        }

        public void Dispose()
        {
            Product.Name = name;
            Product.Subtitle = subtitle;
            Product.Logo = null;
            ArgbColor.MainColor = color;
            // File.Delete does nothing for a missing file, so the list may name files the test
            // never wrote.
            foreach (string file in new[] { exePath, exePath + ".config", logoPath, explorerLog, "original.bin" })
                File.Delete(file);
            if (Directory.Exists("customization"))
                Directory.Delete("customization", true);
        }

        [Fact]
        public void ColourLogoAndNameReachThePreviewWhichFollowsTheForm()
        {
            // An empty saved customization reads as none.
            Directory.CreateDirectory("customization");
            File.WriteAllText(Path.Combine("customization", "CustomizationInfo.json"), "");
            using (var form = new MainForm(new CommandLineArguments(new string[0]), false))
            {
                CustomizationControl control = OpenCustomization(form);
                var preview = Assert.IsType<LightClientForm>(Field<Form>(control, "previewForm"));

                // The chosen colour is taken from the box's back colour. The check compares ToArgb
                // values because Color equality also compares names, so a named colour differs
                // from the same ARGB value.
                Find<TextBox>(control, "textBoxColor").BackColor = Color.Blue;
                Assert.Equal(Color.Blue.ToArgb(), Field<Label>(preview.sharerControl, "labelId").ForeColor.ToArgb());
                Find<TextBox>(control, "textBoxLogo").Text = logoPath;
                Assert.Equal(new Size(300, 60), Find<PictureBox>(preview, "pictureBoxLogo").Image.Size);
                Find<TextBox>(control, "textBoxName").Text = "Acme Help";
                // The preview's title follows the name, with a suffix.
                Assert.Equal("Acme Help - Preview", preview.Text);

                // Moving the form moves the preview too, which stays against the form's right
                // edge.
                form.Left += 40;
                Assert.Equal(form.Right, preview.Left);
                form.Close();
            }
        }

        [Fact]
        public void GeneratedClientStartsWithTheChosenNameColourLogoAndMode()
        {
            // Generation reads original.bin from the working folder; the next test shows what
            // happens without it.
            File.Copy("RemoteSupport.exe", "original.bin");
            Environment.SetEnvironmentVariable("EXPLORER_STAND_IN_LOG", explorerLog);
            using (var form = new MainForm(new CommandLineArguments(new string[0]), false))
            {
                CustomizationControl control = OpenCustomization(form);
                Find<TextBox>(control, "textBoxName").Text = "Acme Help";
                Find<TextBox>(control, "textBoxSubtitle").Text = "Call us";
                Find<TextBox>(control, "textBoxColor").BackColor = Color.FromArgb(0, 0, 255);
                Find<TextBox>(control, "textBoxLogo").Text = logoPath;

                Assert.Null(ClickGenerate(control));
                // The log is written by a separate process, so the test polls until it has
                // content.
                Assert.True(WaitFor(() => File.Exists(explorerLog) && File.ReadAllText(explorerLog).Length > 0));
                Assert.Equal("/select," + exePath, File.ReadAllText(explorerLog).Trim());

                // Opened again, the tab shows the generated customization, its subtitle included.
                Find<Button>(form, "buttonGeneral").PerformClick();
                Find<Button>(form, "buttonCustomization").PerformClick();
                Assert.Equal("Call us", Find<TextBox>(Find<CustomizationControl>(form, "CustomizationControl"), "textBoxSubtitle").Text);
                form.Close();
            }
            // With the saved folder gone, ApplyCustomization below can take its values only from
            // the generated file.
            Directory.Delete("customization", true);

            CustomizationInfo info = global::RemoteSupport.Program.ApplyCustomization(exePath);

            Assert.False(info.FullMode);
            Assert.Equal("Acme Help", Product.Name);
            Assert.Equal("Call us", Product.Subtitle);
            // Alpha 255 with blue 255: the opaque blue picked in the colour box.
            Assert.Equal(new ArgbColor(255, 0, 0, 255), ArgbColor.MainColor);
            Assert.Equal(new Size(300, 60), ((Image)Product.Logo).Size);
            // Applying the customization writes BlobInfos.json into a new customization folder.
            Assert.True(File.Exists(Path.Combine("customization", "BlobInfos.json")));
        }

        [Fact]
        public void GenerationWithoutOriginalBinShowsTheErrorAndLeavesNothingBehind()
        {
            using (var form = new MainForm(new CommandLineArguments(new string[0]), false))
            {
                CustomizationControl control = OpenCustomization(form);

                // Without original.bin, the error box is the only outcome: neither the program
                // file nor the customization folder is written.
                Assert.Equal("The file original.bin was not found.", ClickGenerate(control));
                Assert.False(File.Exists(exePath));
                Assert.False(Directory.Exists("customization"));
                form.Close();
            }

            // The plain program carries no payload: it starts unbranded.
            Assert.Null(global::RemoteSupport.Program.ApplyCustomization("RemoteSupport.exe"));
            // The product name is still the one captured before the test.
            Assert.Equal(name, Product.Name);
        }

        /// <summary>
        /// Shows the form, waits for its home panel, then opens Settings and the customization tab;
        /// the returned control is the tab's view.
        /// </summary>
        private static CustomizationControl OpenCustomization(MainForm form)
        {
            form.Show();
            Assert.True(WaitFor(() => Field<TableLayoutPanel>(form, "tableLayoutPanelHome").Visible));
            Field<ToolStripMenuItem>(form, "toolStripMenuItemSettings").PerformClick();
            Find<Button>(form, "buttonCustomization").PerformClick();
            return Find<CustomizationControl>(form, "CustomizationControl");
        }

        /// <summary>
        /// Clicks Generate, answers the save dialog (mono's own) with exePath and closes the message
        /// box, if any, whose text it returns.
        /// </summary>
        private string ClickGenerate(CustomizationControl control)
        {
            // The dialog is a private field of the control, read by reflection so the timer can
            // reach into it.
            var dialog = Field<SaveFileDialog>(control, "saveFileDialog");
            string message = null;
            // The timer ticks inside the dialog's and the box's modal loops; it is disposed when
            // PerformClick returns and the using block ends.
            using (var timer = new Timer() { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The dialog's form field is read on every tick; the name is typed and Save
                    // pressed only once that form exists and is visible.
                    var dialogForm = (Form)typeof(FileDialog).GetField("form", Private).GetValue(dialog);
                    if (dialogForm != null && dialogForm.Visible)
                    {
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = exePath;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(dialog)).PerformClick();
                    }
                    // ToList copies the forms before any box is closed. If several boxes appear,
                    // message keeps the text of the last one closed.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(open => open.GetType().Name == "MessageBoxForm").ToList())
                    {
                        message = (string)box.GetType().GetField("msgbox_text", Private).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                Find<Button>(control, "buttonGenerate").PerformClick();
            }
            return message;
        }
    }
}

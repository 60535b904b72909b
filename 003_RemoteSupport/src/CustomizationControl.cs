/*
 * Drives a settings panel for building a customised client executable, with a live preview window
 * beside the main window. The event handlers copy each edit into the shared infos object and push
 * the same change to the preview form, which is either a MainForm or a LightClientForm depending
 * on the mode. On load, infos is read back from the JSON file that the last generation wrote, and
 * the controls are filled from it. Checking a mode radio button runs ChangeMode and
 * DisplayPreview, which rebuild the preview. Generate writes infos to a temporary folder and
 * passes a request built from the controls to ExeCustomPayload.Generate.
 */
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Windows;
using Common.Client.Windows.Extensions;
using Common.Client.Windows.Helpers;
using Newtonsoft.Json;
using RemoteSupport.Helpers;
using RemoteSupport.Interfaces;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using File = System.IO.File;

namespace RemoteSupport
{
    public partial class CustomizationControl : UserControl, IRefreshTranslatedTexts, IRefreshPreviewPosition
    {
        /// <summary>
        /// The single preview window, replaced on every mode change. Many handlers dereference it,
        /// so they assume a mode has already been chosen.
        /// </summary>
        private Form previewForm;
        /// <summary>
        /// Limit in bytes, compared against FileInfo.Length when a logo is picked.
        /// </summary>
        private const int _logoMaxSize = 5000000; //5MB
        /// <summary>
        /// Customization state built up by the handlers; it is serialized as JSON when the client
        /// is generated.
        /// </summary>
        private CustomizationInfo infos = new CustomizationInfo();

        public CustomizationControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it recolours buttons that the designer code
            // creates.
            RefreshColors();
        }

        private void CustomizationControl_Load(object sender, EventArgs e)
        {
            RefreshTranslatedTexts();
            openFileDialog.Filter = "Image Files(*.jpg;*.jpeg;*.bmp;*.png)|*.jpg;*.jpeg;*.png;*.bmp";
            openFileDialog.InitialDirectory = KnownFolders.GetPath(KnownFolder.Downloads);
            openFileDialog.CheckPathExists = false;

            // The "Buy Now" link row is shown only when the process was started with the /oem
            // argument.
            if (Environment.GetCommandLineArgs().Length > 0 && Environment.GetCommandLineArgs().Contains("/oem"))
            {
                labelBuyNowLink.Visible = true;
                textBoxBuyNowLink.Visible = true;
                buttonTryLink.Visible = true;
            }

            // This restores the customization saved by the last generation, if that file exists
            // and holds one (an empty file reads as null).
            infos = ((File.Exists(ExeCustomPayload.TempCustomInfosFilePath)) ? JsonConvert.DeserializeObject<CustomizationInfo>(File.ReadAllText(ExeCustomPayload.TempCustomInfosFilePath)) : null) ?? new CustomizationInfo();
            // Set before the mode, whose handler copies the subtitle box into infos.
            textBoxSubtitle.Text = !string.IsNullOrEmpty(infos.Subtitle) ? infos.Subtitle : string.Empty;
            // Setting whichever radio button becomes checked fires its handler, which calls
            // ChangeMode and so creates the preview. This happens before the name and logo boxes
            // are set, because their handlers write to previewForm.
            radioButtonFull.Checked = infos != null && infos.FullMode;
            radioButtonLight.Checked = infos != null && !infos.FullMode;
            textBoxLogo.Text = !string.IsNullOrEmpty(infos.LogoUrl) ? infos.LogoUrl : string.Empty;
            textBoxName.Text = !string.IsNullOrEmpty(infos.Name) ? infos.Name : Product.Name;
            textBoxBuyNowLink.Text = !string.IsNullOrEmpty(infos.BuyNowLink) ? infos.BuyNowLink : Product.UrlBuyNow;
            // Assigning BackColor fires textBoxColor_BackColorChanged, which copies the RGB values
            // into infos and sets IsColorConfigured to true.
            textBoxColor.BackColor = infos.IsColorConfigured ? Color.FromArgb(infos.ColorR, infos.ColorG, infos.ColorB) : ArgbColor.MainColor.ToWindowsColor();
        }

        public void RefreshTranslatedTexts()
        {
            labelLogo.Text = Lang.Translate("V3", "Logo");
            buttonLogo.Text = Lang.Translate("V2", "Browse");
            labelName.Text = Lang.Translate("V3", "ProductName");
            labelColor.Text = Lang.Translate("V3", "Color");
            buttonChooseColor.Text = Lang.Translate("V3", "Choose");
            labelText.Text = Lang.Translate("V3", "Subtitle");
            labelMode.Text = Lang.Translate("V3", "Mode");
            radioButtonFull.Text = Lang.Translate("V3", "FullClient");
            radioButtonLight.Text = Lang.Translate("V3", "LightClient");
            labelBuyNowLink.Text = Lang.Translate("V3", "BuyNowLink");
            buttonGenerate.Text = Lang.Translate("V3", "GenerateClient");
        }

        /// <summary>
        /// Leaves the designer colours in place unless the main colour differs.
        /// </summary>
        private void RefreshColors()
        {
            // The buttons keep their designer colour unless the main colour differs from
            // MelvoVoOrange.
            if (!ArgbColor.MainColor.Equals(ArgbColor.MelvoVoOrange))
            {
                buttonLogo.BackColor = ArgbColor.MainColor.ToWindowsColor();
                buttonResetLogo.BackColor = ArgbColor.MainColor.ToWindowsColor();
                buttonChooseColor.BackColor = ArgbColor.MainColor.ToWindowsColor();
                buttonResetColor.BackColor = ArgbColor.MainColor.ToWindowsColor();
                buttonTryLink.BackColor = ArgbColor.MainColor.ToWindowsColor();
            }
        }

        private void buttonLogo_Click(object sender, EventArgs e)
        {
            bool openFileIsValid = false;
            // Reopens the dialog after each rejected file, so the loop ends only when a file is
            // accepted or the dialog is cancelled.
            while (!openFileIsValid)
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Remembers the folder of the picked file, so the next dialog opens there.
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    if (!ValidationHelper.IsValidImage(openFileDialog.FileName))
                    {
                        MessageBox.Show(Lang.Translate("V3", "FileIsNotAValidImage"), Lang.Translate("V1", "Error"));
                    }
                    else
                    {
                        FileInfo fi = new FileInfo(openFileDialog.FileName);
                        if (fi.Length > _logoMaxSize)
                        {
                            // Integer division gives 5000000 / 1000000 = 5, so %MAXSIZE% becomes
                            // "5".
                            MessageBox.Show(Lang.Translate("V3", "ImageIsTooBig").Replace("%MAXSIZE%", (_logoMaxSize / 1000000).ToString("0.##")), Lang.Translate("V1", "Error"));
                        }
                        else
                        {
                            openFileIsValid = true;
                            // Setting the text fires textBoxLogo_TextChanged, which loads the
                            // image into the preview.
                            textBoxLogo.Text = openFileDialog.FileName;
                            infos.LogoUrl = openFileDialog.FileName;
                        }
                    }
                }
                else
                {
                    openFileIsValid = true;
                }
            }
        }

        private void textBoxLogo_TextChanged(object sender, EventArgs e)
        {
            // Falls back to the built-in logo resource when the path is empty or no longer exists.
            Image logo = Properties.Resources.logo;
            if (!string.IsNullOrEmpty(textBoxLogo.Text) && File.Exists(textBoxLogo.Text))
            {
                logo = new Bitmap(textBoxLogo.Text);
                buttonResetLogo.Visible = true;
            }
            else
            {
                // A path to a missing file is cleared. This fires the handler once more with empty
                // text, which takes this branch again without another change. infos.LogoUrl is
                // left as it was.
                textBoxLogo.Text = string.Empty;
                buttonResetLogo.Visible = false;
            }

            if (previewForm is MainForm)
            {
                ((MainForm)previewForm).updateLogo(logo);
            }
            else if (previewForm is LightClientForm)
            {
                ((LightClientForm)previewForm).updateLogo(logo);
            }
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // Keeps the preview title in step with the product name.
            previewForm.Text = textBoxName.Text + " - " + Lang.Translate("V3", "Preview");

            infos.Name = textBoxName.Text;
        }

        private void textBoxSubtitle_TextChanged(object sender, EventArgs e)
        {
            if (textBoxSubtitle.Lines.Length > 3)
            {
                textBoxSubtitle.Text = textBoxSubtitle.Lines[0] + Environment.NewLine + textBoxSubtitle.Lines[1] + Environment.NewLine + textBoxSubtitle.Lines[2];
                textBoxSubtitle.SelectionStart = textBoxSubtitle.Text.Length;
                textBoxSubtitle.SelectionLength = 0;
            }

            // Only the light client preview shows a subtitle.
            if (previewForm is LightClientForm)
            {
                ((LightClientForm)previewForm).sharerControl.updateSubtitle(textBoxSubtitle.Text);
            }

            infos.Subtitle = textBoxSubtitle.Text;
        }

        private void radioButtonFull_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonFull.Checked)
            {
                ChangeMode();
            }


            infos.FullMode = radioButtonFull.Checked;
            // A full-mode client stores no subtitle.
            infos.Subtitle = radioButtonFull.Checked ? string.Empty : textBoxSubtitle.Text;
        }

        private void radioButtonLight_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonLight.Checked)
            {
                ChangeMode();
            }

            infos.FullMode = !radioButtonLight.Checked;
            infos.Subtitle = radioButtonFull.Checked ? string.Empty : textBoxSubtitle.Text;
        }

        /// <summary>
        /// Switches the form layout and the preview between the full and light client.
        /// </summary>
        private void ChangeMode()
        {
            labelText.Visible = radioButtonLight.Checked;
            textBoxSubtitle.Visible = radioButtonLight.Checked;
            if (radioButtonFull.Checked)
            {
                // Rows 4 and 5 share 31.96 percent in both modes: 0 + 31.96 in full mode, 18.83 +
                // 13.13 in light mode. In full mode the subtitle row collapses and its space goes
                // to the link row.
                tableLayoutPanel1.RowStyles[4].Height = 0f;
                tableLayoutPanel1.RowStyles[5].Height = 31.96f;
            }
            else
            {
                tableLayoutPanel1.RowStyles[4].Height = 18.83f;
                tableLayoutPanel1.RowStyles[5].Height = 13.13f;
            }
            // With /oem, the link row is visible only in full mode.
            if (Environment.GetCommandLineArgs().Length > 0 && Environment.GetCommandLineArgs().Contains("/oem"))
            {
                labelBuyNowLink.Visible = radioButtonFull.Checked;
                textBoxBuyNowLink.Visible = radioButtonFull.Checked;
                buttonTryLink.Visible = radioButtonFull.Checked;
            }

            // Closes the old preview before a new one is built, so only one is visible.
            if (previewForm != null && previewForm.Visible)
            {
                previewForm.Close();
            }
            DisplayPreview();
        }

        private void DisplayPreview()
        {
            if (radioButtonLight.Checked)
            {
                // Builds the preview for the checked mode. The true argument is passed to both
                // form types.
                previewForm = new LightClientForm(true);
            }
            else
            {
                previewForm = new MainForm(null, true);
            }

            previewForm.StartPosition = FormStartPosition.Manual;
            // Places the preview against the right edge of the first open form, with the same top.
            previewForm.Location = new Point(Application.OpenForms[0].Left + Application.OpenForms[0].Width, Application.OpenForms[0].Top);
            previewForm.Show();
            previewForm.Text = textBoxName.Text + " - " + Lang.Translate("V3", "Preview");
            previewForm.ShowInTaskbar = false;
            // Applies the chosen logo, the colour and, for the light form, the subtitle. This way
            // a rebuilt preview shows the current settings and not the defaults.
            if (!string.IsNullOrEmpty(textBoxLogo.Text))
            {
                if (previewForm is MainForm)
                {
                    ((MainForm)previewForm).updateLogo(new Bitmap(textBoxLogo.Text));
                }
                else if (previewForm is LightClientForm)
                {
                    ((LightClientForm)previewForm).updateLogo(new Bitmap(textBoxLogo.Text));
                }
            }

            ArgbColor mainColor = textBoxColor.BackColor.ToArgbColor();
            // The colour is pushed only when it differs from the main colour.
            if (!mainColor.Equals(ArgbColor.MainColor))
            {
                if (previewForm is MainForm)
                {
                    ((MainForm)previewForm).RefreshColors(mainColor);
                }
                else if (previewForm is LightClientForm)
                {
                    ((LightClientForm)previewForm).RefreshColors(mainColor);
                }
            }

            if (previewForm is LightClientForm && !string.IsNullOrEmpty(textBoxSubtitle.Text))
            {
                ((LightClientForm)previewForm).sharerControl.updateSubtitle(textBoxSubtitle.Text);
            }
        }

        private void textBoxBuyNowLink_TextChanged(object sender, EventArgs e)
        {
            infos.BuyNowLink = textBoxBuyNowLink.Text;
        }

        private void buttonTryLink_Click(object sender, EventArgs e)
        {
            OpenLink(textBoxBuyNowLink.Text);
        }

        /// <summary>
        /// Opens a link in the user's default browser (also the update offer's download page).
        /// </summary>
        internal static void OpenLink(string link)
        {
            // Stays null unless the impersonated branch starts the browser, and null selects the
            // plain shell-open fallback below.
            ProcessStartInfo psi = null;
            bool isSystem;
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                isSystem = identity.IsSystem;
            // The browser command is looked up and started under impersonation only when the
            // process runs as the SYSTEM account.
            if (isSystem)
            {
                ProcessStarter.Impersonate(() =>
                {
                    if (NativeWrapper.TryRetrieveDefaultHttpBrowserCommand(out string defaultHttpBrowserCommand))
                    {
                        var command = defaultHttpBrowserCommand.Trim();
                        // Splits the registered command into the executable and its arguments. For
                        // "\"C:\b\b.exe\" --x \"%1\"", the split falls just after the closing
                        // quote, giving the file C:\b\b.exe and the arguments --x "%1". For "b.exe
                        // %1", the split is at the first space. When no split is found, the whole
                        // command is the file name.
                        int split = command.StartsWith("\"") ? command.IndexOf('"', 1) + 1 : command.IndexOf(' ');
                        if (split <= 0) split = command.Length;
                        // Quotes in the link are encoded as %22, so they cannot end the quoted %1
                        // argument early.
                        var url = link.Replace("\"", "%22");
                        psi = new ProcessStartInfo
                        {
                            FileName = command.Substring(0, split).Trim('"'),
                            Arguments = command.Substring(split).Trim().Replace("%1", url),
                            Verb = "open",
                            UseShellExecute = true
                        };
                        // Started while impersonating, so the browser runs as the user.
                        Process.Start(psi);
                    }
                }, -1);
            }

            // Reached when the process is not SYSTEM or the browser lookup failed. The shell then
            // opens the link with its default handler.
            if (psi == null)
            {
                psi = new ProcessStartInfo
                {
                    FileName = link,
                    Verb = "open",
                };
                Process.Start(psi);
            }
        }

        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            // Disabled for the whole operation. Every path that reaches the end, including the
            // early return, enables it again.
            buttonGenerate.Enabled = false;
            saveFileDialog.Filter = "exe files (*.exe)|*.exe";
            saveFileDialog.FileName = $"{textBoxName.Text.RemoveSpecialCharacters()}.exe";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;

                // The generator needs original.bin in the current working directory, so it stops
                // with an error before any temporary files are touched.
                if (!File.Exists("original.bin"))
                {
                    MessageBox.Show(Lang.Translate("V3", "FileWasNotFound").Replace("%FILENAME%", "original.bin"),
                                    Lang.Translate("V1", "Error"));
                    Cursor.Current = Cursors.Default;
                    buttonGenerate.Enabled = true;
                    return;
                }

                string infosContent = JsonConvert.SerializeObject(infos);

                // Wipes the temporary folder so that no file from an earlier run, such as an old
                // logo, goes into the new payload.
                if (Directory.Exists(ExeCustomPayload.TempCustomizationFolderName))
                {
                    Directory.Delete(ExeCustomPayload.TempCustomizationFolderName, true);
                }
                Directory.CreateDirectory(ExeCustomPayload.TempCustomizationFolderName);
                //Create file that contains all the customization informations
                File.WriteAllText(ExeCustomPayload.TempCustomInfosFilePath, infosContent);
                //Copy logo if not default logo
                if (!string.IsNullOrEmpty(textBoxLogo.Text) && File.Exists(textBoxLogo.Text))
                {
                    // Copied under the name logo.png whatever the source file's extension.
                    File.Copy(textBoxLogo.Text, Path.Combine(ExeCustomPayload.TempCustomizationFolderName, "logo.png"));
                }

                // Full mode sends an empty subtitle, and an empty link falls back to
                // Product.UrlBuyNow. The colour is always sent from the colour box, with the
                // configured flag set to true.
                var request = GenerateCreateCustomizationRequest(textBoxName.Text, radioButtonFull.Checked, radioButtonFull.Checked ? string.Empty : textBoxSubtitle.Text, textBoxLogo.Text,
                    string.IsNullOrEmpty(textBoxBuyNowLink.Text) ? Product.UrlBuyNow : textBoxBuyNowLink.Text, textBoxColor.BackColor.R, textBoxColor.BackColor.G, textBoxColor.BackColor.B, true);
                if (ExeCustomPayload.Generate(saveFileDialog.FileName, request))
                {
                    // On success, opens Explorer with the new executable selected.
                    Process.Start("explorer.exe", $"/select,\"{saveFileDialog.FileName}\"");
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Lang.Translate("V1", "AnUnexpectedErrorOccured"), Lang.Translate("V3", "Customization"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            Cursor.Current = Cursors.Default;
            buttonGenerate.Enabled = true;
        }

        /// <summary>
        /// Packs the settings into a request and embeds the logo file as Base64 with its extension,
        /// such as ".png". With no file, both are empty strings.
        /// </summary>
        private CentralizedAPI.Requests.CreateCustomizationRequest GenerateCreateCustomizationRequest(
            string productName,
            bool isFullMode,
            string subtitle = "",
            string logoFilePath = "",
            string buyNowLink = "",
            int colorR = -1,
            int colorG = -1,
            int colorB = -1,
            bool isColorConfigured = false)
        {
            string encodedLogo = "";
            string logoExtension = "";
            if (!string.IsNullOrEmpty(logoFilePath) && File.Exists(logoFilePath))
            {
                encodedLogo = Convert.ToBase64String(File.ReadAllBytes(logoFilePath));
                logoExtension = Path.GetExtension(logoFilePath);
            }

            return new CentralizedAPI.Requests.CreateCustomizationRequest
            {
                CustomizationInfo = new CustomizationInfo
                {
                    BuyNowLink = buyNowLink,
                    FullMode = isFullMode,
                    Name = productName,
                    Subtitle = subtitle,
                    ColorR = colorR,
                    ColorG = colorG,
                    ColorB = colorB,
                    IsColorConfigured = isColorConfigured,
                },
                LogoContent = encodedLogo,
                LogoExtension = logoExtension,
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The preview is a separate top-level form, not one of the designer components, so it
            // is closed here explicitly.
            if (previewForm != null)
            {
                previewForm.Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the preview back to the right of the first open form. For example, with Left 100
        /// and Width 700 it goes to x = 800 at the same Top.
        /// </summary>
        public void RefreshPreviewPosition()
        {
            if (previewForm != null)
            {
                previewForm.Location = new Point(Application.OpenForms[0].Left + Application.OpenForms[0].Width, Application.OpenForms[0].Top);
            }
        }

        private void textBoxSubtitle_KeyDown(object sender, KeyEventArgs e)
        {
            // Once the subtitle has more than 122 characters not counting line breaks, other keys
            // are suppressed. Backspace, Delete and the arrow keys still work, so the text can be
            // edited down.
            if (textBoxSubtitle.Text.Replace(Environment.NewLine, "").Length > 122 &&
                e.KeyCode != Keys.Back &&
                e.KeyCode != Keys.Delete &&
                e.KeyCode != Keys.Left &&
                e.KeyCode != Keys.Right &&
                e.KeyCode != Keys.Up &&
                e.KeyCode != Keys.Down)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void buttonResetLogo_Click(object sender, EventArgs e)
        {
            textBoxLogo.Text = string.Empty;
            // Clearing the box fires textBoxLogo_TextChanged, which restores the default logo in
            // the preview and hides this button.
            infos.LogoUrl = string.Empty;
        }

        private void buttonChooseColor_Click(object sender, EventArgs e)
        {
            // The dialog opens on the main colour, not the colour picked last.
            colorDialog.Color = ArgbColor.MainColor.ToWindowsColor();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxColor.BackColor = colorDialog.Color;
            }
        }

        private void buttonResetColor_Click(object sender, EventArgs e)
        {
            // Comes before the flag is cleared because the BackColorChanged handler sets
            // IsColorConfigured to true.
            textBoxColor.BackColor = ArgbColor.MainColor.ToWindowsColor();
            infos.IsColorConfigured = false;
        }

        /// <summary>
        /// From picker or reset color
        /// </summary>
        private void textBoxColor_BackColorChanged(object sender, EventArgs e)
        {
            var color = textBoxColor.BackColor.ToArgbColor();
            // The reset button is shown only while the colour differs from the main colour.
            buttonResetColor.Visible = !color.Equals(ArgbColor.MainColor);
            infos.ColorR = textBoxColor.BackColor.R;
            infos.ColorG = textBoxColor.BackColor.G;
            infos.ColorB = textBoxColor.BackColor.B;
            infos.IsColorConfigured = true;

            if (previewForm is MainForm)
            {
                ((MainForm)previewForm).RefreshColors(color);
            }
            else if (previewForm is LightClientForm)
            {
                ((LightClientForm)previewForm).RefreshColors(color);
            }
        }
    }
}

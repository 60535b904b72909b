/*
 * Shows the program's languages and an auto-update checkbox, and writes each change straight to
 * Lang.Current or GlobalSettings.AutoUpdate. After a language change, it walks up its parent chain
 * to the first IRefreshTranslatedTexts host, asks that host to retranslate, and then retranslates
 * its own two texts. The constructor loads the saved values before it attaches any handlers, which
 * keeps loading from counting as a user change.
 */
using Common.Client;
using Common.Client.Settings;
using RemoteSupport.Interfaces;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RemoteSupport
{
    /// <summary>
    /// The language of the program and, in the full client, the update check at start.
    /// </summary>
    public class GeneralSettingsControl : UserControl, IRefreshTranslatedTexts
    {
        private FlowLayoutPanel flowLayoutPanel;
        private Label labelLanguage;
        private ComboBox comboBoxLanguage;
        private CheckBox checkBoxAutoUpdate;

        public GeneralSettingsControl(bool isLightClient)
        {
            InitializeComponent();

            // The handlers are attached after the saved values are shown, so showing them saves
            // nothing.
            comboBoxLanguage.Items.AddRange(Lang.AvailableLangs.Values.OrderBy(lang => lang).ToArray());
            // If Lang.Current has no entry in AvailableLangs, nothing is selected. The list then
            // shows blank until the user picks a language.
            comboBoxLanguage.SelectedItem = Lang.AvailableLangs.TryGetValue(Lang.Current, out Lang current) ? current : null;
            comboBoxLanguage.SelectedIndexChanged += comboBoxLanguage_SelectedIndexChanged;

            // In the light client the checkbox is only hidden. Its Checked value is still loaded
            // and its handler is still attached.
            checkBoxAutoUpdate.Visible = !isLightClient;
            checkBoxAutoUpdate.Checked = GlobalSettings.AutoUpdate;
            checkBoxAutoUpdate.CheckedChanged += checkBoxAutoUpdate_CheckedChanged;

            RefreshTranslatedTexts();
        }

        public void RefreshTranslatedTexts()
        {
            labelLanguage.Text = Lang.Translate("V3", "Language");
            checkBoxAutoUpdate.Text = Lang.Translate("V3", "AutoUpdate");
        }

        private void comboBoxLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against SelectedItem being null or not a Lang, in which case nothing changes.
            if (!(comboBoxLanguage.SelectedItem is Lang lang))
                return;

            Lang.Current = lang.Code;

            // The nearest host that translates its texts (the settings panel, or the light
            // client's form) refreshes itself and the form around it.
            for (System.Windows.Forms.Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (parent is IRefreshTranslatedTexts host)
                {
                    host.RefreshTranslatedTexts();
                    break;
                }
            }
            // The walk starts at Parent, so this control's own texts are refreshed here whether or
            // not a host was found.
            RefreshTranslatedTexts();
        }

        private void checkBoxAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            GlobalSettings.AutoUpdate = checkBoxAutoUpdate.Checked;
        }

        private void InitializeComponent()
        {
            flowLayoutPanel = new FlowLayoutPanel();
            labelLanguage = new Label();
            comboBoxLanguage = new ComboBox();
            checkBoxAutoUpdate = new CheckBox();
            flowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            flowLayoutPanel.Controls.Add(labelLanguage);
            flowLayoutPanel.Controls.Add(comboBoxLanguage);
            flowLayoutPanel.Controls.Add(checkBoxAutoUpdate);
            flowLayoutPanel.Dock = DockStyle.Fill;
            flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel.Name = "flowLayoutPanel";
            flowLayoutPanel.Padding = new Padding(20, 10, 0, 0);
            flowLayoutPanel.WrapContents = false;
            // 
            // labelLanguage
            // 
            labelLanguage.AutoSize = true;
            labelLanguage.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            labelLanguage.Margin = new Padding(0, 0, 0, 4);
            labelLanguage.Name = "labelLanguage";
            // 
            // comboBoxLanguage
            // 
            comboBoxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLanguage.Font = new Font("Segoe UI", 9.75F);
            comboBoxLanguage.Margin = new Padding(0, 0, 0, 16);
            comboBoxLanguage.Name = "comboBoxLanguage";
            comboBoxLanguage.Size = new Size(220, 25);
            // 
            // checkBoxAutoUpdate
            // 
            checkBoxAutoUpdate.AutoSize = true;
            checkBoxAutoUpdate.Font = new Font("Segoe UI", 9.75F);
            checkBoxAutoUpdate.Margin = new Padding(0);
            checkBoxAutoUpdate.Name = "checkBoxAutoUpdate";
            // 
            // GeneralSettingsControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(flowLayoutPanel);
            Name = "GeneralSettingsControl";
            Size = new Size(685, 281);
            flowLayoutPanel.ResumeLayout(false);
            flowLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}

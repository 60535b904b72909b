using Common.Client;
using Common.Client.Models;
using Common.Client.Windows.Helpers;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RemoteSupport.Controls
{
    /// <summary>
    /// The computer info settings panel: this computer's sharer info, evaluated from the template
    /// file in the program's folder, shown by a SystemInfoControl.
    /// </summary>
    public class ComputerInfoControl : UserControl
    {
        /// <summary>
        /// The sharer info template (ini sections whose values may hold special params).
        /// </summary>
        internal const string TemplateFilePath = "sharerinfo.ini";

        private SystemInfoControl systemInfoControl;

        public ComputerInfoControl()
        {
            InitializeComponent();
            // Runs after the control's own Load handler, which titles it for a remote computer.
            systemInfoControl.Load += (sender, e) => systemInfoControl.SystemInfoLabel.Text = Lang.Translate("V3", "ComputerInfo");

            if (File.Exists(TemplateFilePath))
                systemInfoControl.DisplayInfo(new SharerInfo(File.ReadAllText(TemplateFilePath), new RegistryHelper()));
        }

        private void InitializeComponent()
        {
            systemInfoControl = new SystemInfoControl();
            SuspendLayout();
            // 
            // systemInfoControl
            // 
            systemInfoControl.Dock = DockStyle.Fill;
            systemInfoControl.Name = "systemInfoControl";
            // 
            // ComputerInfoControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(systemInfoControl);
            Dock = DockStyle.Fill;
            Name = "ComputerInfoControl";
            Padding = new Padding(20, 10, 40, 20);
            Size = new Size(685, 281);
            ResumeLayout(false);
        }
    }
}

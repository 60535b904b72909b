using System;
using System.Drawing;
using System.Windows.Forms;

using Common.Client;
using RemoteSupport.Controls;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// The administration console: the browser connects once the form is shown, since it closes
    /// this form on an error.
    /// </summary>
    public class AdministrationForm : Form
    {
        private readonly AdministrationWebBrowser webBrowser;

        public AdministrationForm()
        {
            webBrowser = new AdministrationWebBrowser() { Dock = DockStyle.Fill, Name = "webBrowser" };
            Controls.Add(webBrowser);
            ClientSize = new Size(1024, 700);
            StartPosition = FormStartPosition.CenterScreen;
            Text = Product.Name + " - " + Lang.Translate("V3", "AdministrationConsole");
            Shown += AdministrationForm_Shown;
        }

        private void AdministrationForm_Shown(object sender, EventArgs e)
        {
            webBrowser.Connect();
        }
    }
}

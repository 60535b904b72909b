using System.Windows.Forms;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// The Wake-on-LAN help dialog. Its content comes with the unattended access issue.
    /// </summary>
    public class WakeOnLanHelpForm : Form
    {
    }
}

using System.Windows.Forms;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// The full report of sessions. Its content comes with the reporting issue.
    /// </summary>
    public class ReportingForm : Form
    {
    }
}

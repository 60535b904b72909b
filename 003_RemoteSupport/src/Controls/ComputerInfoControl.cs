using System.Windows.Forms;

namespace RemoteSupport.Controls
{
    /// <summary>
    /// The computer info settings panel. Its content comes with the computer info issue.
    /// </summary>
    public class ComputerInfoControl : UserControl
    {
    }
}

using Common.Client.Settings;
using log4net;

namespace Common.Client.Windows.Helpers
{
    /// <summary>
    /// Unattended access is the system service running plus the setting that says it is on.
    /// </summary>
    public static class UnattendedServiceHelper
    {
        private static readonly ILog log = LogManager.GetLogger("UnattendedServiceHelper");

        public static bool IsEnabled
        {
            get { return GlobalSettings.Unattended.Enable; }
        }

        /// <summary>
        /// Creates and starts the system service; the setting is turned on only once it runs.
        /// </summary>
        public static bool Enable()
        {
            if (!ServiceHelper.StartSystemService())
            {
                log.Error("Cannot enable unattended access: the system service did not start");
                return false;
            }
            GlobalSettings.Unattended.Enable = true;
            return true;
        }

        public static bool Disable()
        {
            GlobalSettings.Unattended.Enable = false;
            return ServiceHelper.StopSystemService();
        }
    }
}

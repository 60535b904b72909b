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
        /// Turns the setting on, then creates and starts the system service; false when the
        /// service helper reports a failure. Where exit codes are cut to 8 bits (Linux), a service
        /// created before reports one (1073 reaches it as 49) even though it is started.
        /// </summary>
        public static bool Enable()
        {
            GlobalSettings.Unattended.Enable = true;
            if (!ServiceHelper.StartSystemService())
            {
                log.Error("The system service reported a failure while enabling unattended access");
                return false;
            }
            return true;
        }

        public static bool Disable()
        {
            GlobalSettings.Unattended.Enable = false;
            return ServiceHelper.StopSystemService();
        }
    }
}

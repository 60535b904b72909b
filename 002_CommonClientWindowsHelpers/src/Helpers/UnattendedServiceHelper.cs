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
        /// The setting records the choice; the result tells whether the system service started.
        /// </summary>
        public static bool Enable()
        {
            GlobalSettings.Unattended.Enable = true;
            bool started = ServiceHelper.StartSystemService();
            if (!started)
                log.Error("The system service for unattended access did not start");
            return started;
        }

        public static bool Disable()
        {
            GlobalSettings.Unattended.Enable = false;
            return ServiceHelper.StopSystemService();
        }
    }
}

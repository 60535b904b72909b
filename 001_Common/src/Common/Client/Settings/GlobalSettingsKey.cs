/*
 * Holds the internal key names used to read and write client settings.
 */
namespace Common.Client.Settings
{
    static class GlobalSettingsKey
    {
        internal const string Lang = "Lang";
        internal const string VideoQuality = "VideoQuality";
        internal const string AutoUpdate = "AutoUpdate";
        internal const string ExpandedMenu = "ExpandedMenu";

        internal const string MachineId = "MachineId";
        internal const string SignatureGuid = "SignatureGuid";
        internal const string SignatureKey = "SignatureKey";
        internal const string LastConnections = "LastConnections";

        internal const string Enable = "Enable";
        internal const string Password = "Password";
        internal const string StopService = "StopService";

        internal const string LastViewerWidthRatio = "LastViewerWidthRatio";
        internal const string LastViewerHeightRatio = "LastViewerHeightRatio";
        internal const string LastViewerLocationXRatio = "LastViewerLocationXRatio";
        internal const string LastViewerLocationYRatio = "LastViewerLocationYRatio";

        /// <summary>
        /// The key text for this entry and the next differs from the member name and contains
        /// spaces, so lookups use "Recorded sessions" and "Is Wakeonlan Enabled". Changing any
        /// value here stops settings saved under the old text from being found.
        /// </summary>
        internal const string RecordingDirectory = "Recorded sessions";

        internal const string IsWakeOnlanEnabled = "Is Wakeonlan Enabled";
    }
}

/*
 * Holds the internal names of the two settings sections, Global and Unattended.
 */
namespace Common.Client.Settings
{
    static class GlobalSettingsSection
    {
        internal const string Global = "Global";
        internal const string Unattended = "Unattended";
    }
}

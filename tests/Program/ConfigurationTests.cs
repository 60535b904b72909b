using Common.Client.Settings;
using Common.Client.Windows.Helpers;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// Client configuration switches (applied without a window) and the unattended service, run
    /// through the service stand-ins on PATH.
    /// </summary>
    [Collection("Program")]
    public class ConfigurationTests : ProgramTestBase
    {
        [Fact]
        public void ConfigurationSwitchesSetThePasswordStartTheServiceAndTurnOnWakeOnLan()
        {
            try
            {
                Assert.Equal(0, global::RemoteSupport.Program.Main(new[] { "/unattended-password", "s3cret", "/enable-unattended", "/enable-wakeonlan" }));

                Assert.Equal("s3cret", GlobalSettings.Unattended.Password);
                Assert.True(UnattendedServiceHelper.IsEnabled);
                Assert.True(GlobalSettings.Unattended.IsWakeOnLanEnabled);
            }
            finally
            {
                UnattendedServiceHelper.Disable();
                GlobalSettings.Unattended.IsWakeOnLanEnabled = false;
            }
        }

        [Fact]
        public void EnablingUnattendedAccessWithoutAPasswordFailsAndLeavesItOff()
        {
            GlobalSettings.Unattended.Password = "";

            Assert.Equal(1, global::RemoteSupport.Program.Main(new[] { "/enable-unattended" }));
            Assert.False(UnattendedServiceHelper.IsEnabled);
        }

        [Fact]
        public void UnattendedServiceHelperEnablesAndDisablesTheSystemService()
        {
            Assert.True(UnattendedServiceHelper.Enable());
            Assert.True(UnattendedServiceHelper.IsEnabled);

            Assert.True(UnattendedServiceHelper.Disable());
            Assert.False(UnattendedServiceHelper.IsEnabled);
        }
    }
}

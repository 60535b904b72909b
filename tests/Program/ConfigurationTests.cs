/*
 * Runs the program's Main with configuration switches, then checks the settings, the recorded
 * service state and the server's address book that the run leaves behind. Main returns 0 on
 * success and 1 for the refused case. Each test starts with the services folder deleted, and
 * finally blocks turn unattended access and wake-on-LAN back off, because the settings outlive the
 * test.
 */
using Common.Client;
using Common.Client.Settings;
using Common.Client.Windows.Helpers;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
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
        // The service stand-ins keep each service in a file of the working folder.
        private readonly string registry = Path.Combine("settings", "services");

        public ConfigurationTests()
        {
            // Deleted recursively at each test's start, so a test reads only the service state it
            // produced.
            if (Directory.Exists(registry)) Directory.Delete(registry, true);
        }

        /// <summary>
        /// The whole state file of the service; tests look in it for state=RUNNING or
        /// state=STOPPED.
        /// </summary>
        private string ServiceState => File.ReadAllText(Path.Combine(registry, "RemoteSupportSystem-Service"));

        [Fact]
        public void ConfigurationSwitchesSetThePasswordStartTheServiceAndTurnOnWakeOnLan()
        {
            try
            {
                Assert.Equal(0, global::RemoteSupport.Program.Main(new[] { "/unattended-password", "s3cret", "/enable-unattended", "/enable-wakeonlan" }));

                Assert.Equal("s3cret", GlobalSettings.Unattended.Password);
                Assert.True(UnattendedServiceHelper.IsEnabled);
                Assert.Contains("state=RUNNING", ServiceState);
                Assert.True(GlobalSettings.Unattended.IsWakeOnLanEnabled);
            }
            finally
            {
                // Runs even after a failed assertion, so a running service does not carry over
                // into later tests.
                UnattendedServiceHelper.Disable();
                GlobalSettings.Unattended.IsWakeOnLanEnabled = false;
            }
        }

        [Fact]
        public void AddressBookSwitchesKeepOneEntryForThisComputerInTheNamedFolder()
        {
            string[] args = { "/computer-name", "BENCH", "/folder-name", "Lab", "/owner-email", "a@b.test" };
            // Main runs twice with the same switches. The Single call below then shows that the
            // second run updated this computer's entry instead of adding another one.
            Assert.Equal(0, global::RemoteSupport.Program.Main(args));
            Assert.Equal(0, global::RemoteSupport.Program.Main(args));

            string id = Task.Run(UserClient.GetCurrentComputerAsync).Result.RemoteSupportId;
            var entry = Task.Run(UserClient.GetUserComputersAsync).Result.UserComputers.Single(c => c.RemoteSupportId == id);
            // Compares name, folder and owner together as one tuple.
            Assert.Equal(("BENCH", "Lab", "a@b.test"), (entry.Name, entry.FolderName, entry.OwnerEmail));
        }

        [Fact]
        public void EnablingUnattendedAccessWithoutAPasswordFailsAndLeavesItOff()
        {
            GlobalSettings.Unattended.Password = "";

            // With an empty password the switch returns 1. No service call is made at all, since
            // the services folder is never created.
            Assert.Equal(1, global::RemoteSupport.Program.Main(new[] { "/enable-unattended" }));
            Assert.False(UnattendedServiceHelper.IsEnabled);
            Assert.False(Directory.Exists(registry));
        }

        [Fact]
        public void ServiceUpdateSwitchRestartsTheServiceOnlyWhileUnattendedAccessIsOn()
        {
            try
            {
                UnattendedServiceHelper.Enable();
                Assert.Equal(0, global::RemoteSupport.Program.Main(new[] { "/update-unattended-service" }));
                Assert.Contains("state=RUNNING", ServiceState);

                // Turning the setting off directly, without the helper, makes the same update
                // switch stop the service instead of restarting it.
                GlobalSettings.Unattended.Enable = false;
                Assert.Equal(0, global::RemoteSupport.Program.Main(new[] { "/update-unattended-service" }));
                Assert.Contains("state=STOPPED", ServiceState);
            }
            finally
            {
                UnattendedServiceHelper.Disable();
            }
        }
    }
}

using System;
using System.IO;
using Common.Client.Windows.Helpers;
using Xunit;

namespace RemoteSupport.Tests.Windows
{
    // Runs ServiceHelper against the sc.exe and net stand-ins (stubs/bin, put on PATH by the test
    // command), each test from an empty service registry (settings/services/ of the current folder).
    public class ServiceHelperTests
    {
        private readonly string registry = Path.Combine(Environment.CurrentDirectory, "settings", "services");

        public ServiceHelperTests()
        {
            if (Directory.Exists(registry)) Directory.Delete(registry, true);
        }

        private string Service => File.ReadAllText(Path.Combine(registry, "RemoteSupportSystem-Service"));

        [Fact]
        public void StartThenStop_RegistersRunsAndStopsTheServiceOfTheInstallFolder()
        {
            Assert.True(ServiceHelper.StartSystemService());
            Assert.Contains("state=RUNNING", Service);
            Assert.Contains("binPath=" + Path.Combine(Environment.CurrentDirectory, "Services", "System", "RemoteSupportSystemService.exe"), Service);

            Assert.True(ServiceHelper.StopSystemService());
            Assert.Contains("state=STOPPED", Service);
        }

        // Windows' sc answers "already exists" and "already running" with codes read as success;
        // net answers 2 when the service is missing or not running, read as failure.
        [Fact]
        public void RepeatedStartsSucceedAndStoppingAMissingOrStoppedServiceFails()
        {
            Assert.False(ServiceHelper.StopSystemService());

            ServiceHelper.StartSystemService();
            ServiceHelper.StopSystemService();
            Assert.True(ServiceHelper.StartSystemService());
            Assert.True(ServiceHelper.StartSystemService());
            Assert.Contains("state=RUNNING", Service);

            Assert.True(ServiceHelper.StopSystemService());
            Assert.False(ServiceHelper.StopSystemService());
        }
    }
}

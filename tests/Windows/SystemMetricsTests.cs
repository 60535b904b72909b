using System.Windows.Forms;
using Common.Client.Models;
using Xunit;

namespace RemoteSupport.Tests.Windows
{
    // GetSystemMetrics reaches the user32 stand-in (stubs/win32) through Common.dll's dllmap.
    public class SystemMetricsTests
    {
        [Fact]
        public void ScreenParams_GiveTheDisplaysVirtualScreenAndMonitors()
        {
            Assert.True(SharerInfoParamParser.TryCompute("{Environment | PrimaryScreenWidth}x{Environment | PrimaryScreenHeight}, {Environment | ScreensCount}",
                out string result, out var invalid));

            var screen = SystemInformation.VirtualScreen;
            Assert.Equal($"{screen.Width}x{screen.Height}, {Screen.AllScreens.Length}", result);
        }
    }
}

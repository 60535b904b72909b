/*
 * Controls a Windows service from the client. It sends custom command codes to a named service
 * through ServiceController, and stops or registers and starts one fixed service by running the
 * net and sc.exe tools as hidden child processes. Each method blocks until its work ends and
 * reports success as a bool, logging failures through log4net.
 */
using log4net;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace Common.Client.Windows.Helpers
{
    public static class ServiceHelper
    {
        private static readonly ILog log = LogManager.GetLogger("ServiceHelper");

        public static bool TrySendMessage(int code, string serviceName)
        {
            bool sent = false;
            try
            {
                // Every service on the local machine is checked, and string Equals compares names
                // case-sensitively. A name that differs only in case is not matched, and sent
                // stays false when nothing matches.
                foreach (ServiceController controller in ServiceController.GetServices(Environment.MachineName))
                {
                    if (controller.ServiceName.Equals(serviceName))
                    {
                        // An exception here is caught below and ends the loop, so the result is
                        // false unless an earlier match already succeeded.
                        controller.ExecuteCommand(code);
                        log.Debug("Message sent to service " + serviceName + ": " + code);
                        sent = true;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("An error occurred while sending a message to security service: " + code, e);
            }
            return sent;
        }

        public static bool StopSystemService()
        {
            using Process process = Process.Start(new ProcessStartInfo()
            {
                FileName = "net",
                Arguments = "stop \"RemoteSupportSystem-Service\"",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            });
            // Blocks with no timeout, since ExitCode can only be read once net has exited.
            process.WaitForExit();
            if (process.ExitCode != 0
                && process.ExitCode != 1060
                && process.ExitCode != 1062)
            {
                log.Error("Cannot stop service: exit code " + process.ExitCode);
            }
            // Exit codes 0, 1060 and 1062 all count as success, and only other codes are logged.
            return process.ExitCode == 0
                || process.ExitCode == 1060
                || process.ExitCode == 1062;
        }

        public static bool StartSystemService()
        {
            ProcessStartInfo createProcess = new ProcessStartInfo();
            createProcess.FileName = "sc.exe";
            // The binary path is built from the current working directory, e.g. C:\App gives
            // C:\App\Services\System\RemoteSupportSystemService.exe. The quotes keep spaces in the
            // path intact.
            createProcess.Arguments = "create \"RemoteSupportSystem-Service\" binPath= \"" + 
                Path.Combine(Environment.CurrentDirectory
                , "Services"
                , "System"
                , "RemoteSupportSystemService.exe") + "\"";
            createProcess.RedirectStandardOutput = true;
            createProcess.UseShellExecute = false;
            createProcess.CreateNoWindow = true;
            createProcess.WindowStyle = ProcessWindowStyle.Hidden;

            ProcessStartInfo startProcess = new ProcessStartInfo();
            startProcess.FileName = "sc.exe";
            startProcess.Arguments = "start \"RemoteSupportSystem-Service\"";
            startProcess.RedirectStandardOutput = true;
            startProcess.UseShellExecute = false;
            startProcess.CreateNoWindow = true;
            startProcess.WindowStyle = ProcessWindowStyle.Hidden;

            using Process process = Process.Start(createProcess);
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                log.Error("Cannot create system service: exit code " + process.ExitCode);
            }

            using Process process1 = Process.Start(startProcess);
            process1.WaitForExit();
            if (process1.ExitCode != 0)
            {
                log.Error("Cannot start system service: exit code " + process1.ExitCode);
            }

            // Both steps must pass: create must return 0 or 1073, and start must return 0 or 1056.
            // An accepted nonzero code is still logged above.
            return (process.ExitCode == 0 || process.ExitCode == 1073)
                && (process1.ExitCode == 0 || process1.ExitCode == 1056);
        }
    }
}

using log4net;
using Microsoft.Win32;
using System;

namespace Common.Client.Windows
{
    public static class NativeWrapper
    {
        private static readonly ILog log = LogManager.GetLogger("NativeWrapper");

        /// <summary>
        /// Reads the command line of the user's default web browser: the program chosen for http
        /// links, else the one registered for the http protocol itself.
        /// </summary>
        public static bool TryRetrieveDefaultHttpBrowserCommand(out string defaultHttpBrowserCommand)
        {
            defaultHttpBrowserCommand = null;
            try
            {
                string progId = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId", null) as string;
                if (string.IsNullOrEmpty(progId))
                    progId = "http";

                defaultHttpBrowserCommand = Registry.GetValue(@"HKEY_CLASSES_ROOT\" + progId + @"\shell\open\command", "", null) as string;
            }
            catch (Exception e)
            {
                log.Error("Cannot read the default browser command", e);
            }
            return !string.IsNullOrEmpty(defaultHttpBrowserCommand);
        }
    }
}

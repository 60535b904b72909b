using System;
using System.IO;
using System.Threading;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Runs an action while holding an exclusive lock file beside the given file, so that
    /// several processes never read and write it at the same time.
    /// </summary>
    public static class ConcurrencyHelper
    {
        private const int LockTimeoutInMs = 10000;

        public static void ExecuteWithFileLocked(string filePath, Action action)
        {
            string lockFilePath = Path.GetFullPath(filePath) + ".lock";
            Directory.CreateDirectory(Path.GetDirectoryName(lockFilePath));
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(LockTimeoutInMs);
            while (true)
            {
                FileStream lockStream;
                try
                {
                    lockStream = new FileStream(lockFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(50);
                    continue;
                }
                using (lockStream)
                {
                    action();
                }
                return;
            }
        }
    }
}

using System;
using System.IO;

namespace Common.Client.Windows.Helpers
{
    public enum KnownFolder
    {
        Downloads
    }

    public static class KnownFolders
    {
        public static string GetPath(KnownFolder folder)
        {
            switch (folder)
            {
                case KnownFolder.Downloads:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                default:
                    throw new ArgumentOutOfRangeException(nameof(folder));
            }
        }
    }
}

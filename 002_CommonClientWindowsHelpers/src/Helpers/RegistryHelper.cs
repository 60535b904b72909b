using Common.Client.Interfaces;
using Microsoft.Win32;

namespace Common.Client.Windows.Helpers
{
    /// <summary>
    /// Registry access by full key name, e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\...".
    /// </summary>
    public class RegistryHelper : IRegistryHelper
    {
        public object RegRead(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue) ?? defaultValue;
        }

        public void RegWrite(string keyName, string valueName, object value, object valueKind)
        {
            if (valueKind is RegistryValueKind kind)
                Registry.SetValue(keyName, valueName, value, kind);
            else
                Registry.SetValue(keyName, valueName, value);
        }

        /// <summary>
        /// Deletes a value under keyPath of the given root key (a RegistryKey such as
        /// Registry.CurrentUser).
        /// </summary>
        public void RegDelete(object key, string keyPath, string valueName)
        {
            using (RegistryKey subKey = ((RegistryKey)key).OpenSubKey(keyPath, true))
            {
                subKey?.DeleteValue(valueName, false);
            }
        }
    }
}

/*
 * Contract for reading, writing and deleting registry values, with values, value kinds and the key
 * to delete passed as plain object.
 */
namespace Common.Client.Interfaces
{
    public interface IRegistryHelper
    {
        object RegRead(string keyName, string valueName, object defaultValue);
        void RegWrite(string keyName, string valueName, object value, object valueKind);
        void RegDelete(object key, string keyPath, string valueName);
    }
}

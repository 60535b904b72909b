using System.Runtime.CompilerServices;
using Common.Client;
using Common.Client.Helpers;

namespace RemoteSupport.Tests.Api
{
    /// <summary>
    /// In the test runner's AppDomain under mono, the first use of System.Web's HttpUtility (UserClient
    /// calls it) leaves ConfigurationManager.AppSettings empty; the program's own AppDomain is not
    /// affected. The classes that read App.config's settings therefore read them when the tests load.
    /// </summary>
    static class SettingsFirst
    {
        [ModuleInitializer]
        internal static void ReadSettings()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Common.Client.Api).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Product).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(NetworkTimeHelper).TypeHandle);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

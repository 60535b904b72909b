using System.Security.Authentication;

namespace System.Net
{
    // Some of these values are not available on older .NET Framework versions, but their numerical value can be obtained safely
    // via raw casting
    public static class SecurityProtocolTypeExtensions
    {
        /// <summary>
        /// 3072 matches Tls12, 768 matches Tls11 and 0 matches SystemDefault in newer frameworks.
        /// </summary>
        public const SecurityProtocolType Tls12 = (SecurityProtocolType)3072;
        public const SecurityProtocolType Tls11 = (SecurityProtocolType)768;
        public const SecurityProtocolType SystemDefault = (SecurityProtocolType)0;
    }
}
namespace System.Security.Authentication
{
    public static class SslProtocolsExtensions
    {
        /// <summary>
        /// Declared in the framework's own namespace, so callers need no extra using directive to
        /// reach these.
        /// </summary>
        public const SslProtocols Tls12 = (SslProtocols)3072;
        public const SslProtocols Tls11 = (SslProtocols)768;
    }
}

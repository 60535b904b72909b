/*
 * Supplies a TLS certificate validation callback that accepts the server's certificate only when
 * the handshake reported no policy errors at all.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Common.Client {
	public static class CertificateUtils {

		public static bool App_CertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
			return sslPolicyErrors == SslPolicyErrors.None;
		}

	}

}

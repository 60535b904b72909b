/*
 * Holds the base address for API calls, read from the "Api.BaseUrl" app setting, with a built-in
 * fallback when that setting is absent.
 */
using System.Net.Sockets;
using System.Security.Authentication;

namespace Common.Client {
	public static class Api {

		public static readonly string BaseUrl = System.Configuration.ConfigurationManager.AppSettings["Api.BaseUrl"] ?? "https://api.vendor.example";

	}

}

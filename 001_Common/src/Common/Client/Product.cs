/*
 * Holds product identity, store links and download settings, and checks whether a newer client is
 * available. IsUpdateNeeded fetches the published version text from the downloads host and reads
 * the installed version from a file in the application directory. It compares the two as Version
 * values and treats any failure as no update needed.
 */
using System;
using System.IO;
using log4net;

namespace Common.Client {

	public static class Product {

		internal const string DigitalRiverRegistryKey = "HKEY_CURRENT_USER\\Software\\Digital River";
		internal const string RemoteSupportRegistryKey = DigitalRiverRegistryKey + "\\RemoteSupport";

		public static string Name = "MelvoVo Remote Support";
		public static string Subtitle = "";

		/// <summary>
		/// Every read also changes the process-wide ServicePointManager setting, so reading it just
		/// before building a URL enables those protocols for the HTTP request that follows.
		/// </summary>
		internal static string Protocol {
			get {
				string protocol = "https://";

				// Transport Layer Security 1.1 and 1.2 are enabled in addition to the platform defaults
				try {
					System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
				} catch (NotSupportedException) {
					// unsupported platform for TLS 1.1 and 1.2
				}

				return protocol;
			}
		}

		private static readonly ILog log = LogManager.GetLogger("Product");
		/// <summary>
		/// Resolved against the application's base directory, not the working directory.
		/// </summary>
		private static readonly string RemoteSupportVersionTextFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemoteSupport-version.txt");

		/// <summary>
		/// The host comes from the "Product.DownloadsHost" app setting when present, otherwise from
		/// the built-in default.
		/// </summary>
		private static readonly string DownloadsHost = System.Configuration.ConfigurationManager.AppSettings["Product.DownloadsHost"] ?? "downloads.vendor.example";

		public static readonly string CentralizedApiUrl = "api.vendor.example";
		public static readonly string DefaultUrlBuyNow = "https://shop.vendor.example/pricing/remote-support";
		public static string UrlBuyNow = DefaultUrlBuyNow;
		public static bool isMelvoVoSupport = false;
		public static readonly int TrialDurationDays = 15;

		public static object Logo;

		public static string LatestVersionAvailable {
			get {
				Uri latestVersionUri = new Uri(Protocol + DownloadsHost + "/remotesupportv3/RemoteSupport-version.txt");
				try {
					using (var httpClient = new System.Net.Http.HttpClient()) {
						httpClient.Timeout = TimeSpan.FromSeconds(20);
						// Result blocks until the download completes. A failure, or the 20-second
						// timeout, raises an exception that is caught below.
						var latestVersionAvailable = httpClient.GetStringAsync(latestVersionUri).Result;
						return latestVersionAvailable;
					}
				} catch (Exception err) {
					log.Error("An error occurred while trying to fetch latest version available", err);
					return "0.0.0.0";
				}
			}
		}

		public static string DownloadUrl {
			get {
				return Protocol + DownloadsHost + "/remotesupportv3/RemoteSupport.exe";
			}
		}

		public static string CurrentVersion {
			get {
				string currentVersion = "0.0.0.0";
				
				if (File.Exists(RemoteSupportVersionTextFilePath)) {
					try {
						currentVersion = File.ReadAllText(RemoteSupportVersionTextFilePath);
					} catch (Exception err) {
						log.Error("An error occurred while reading RemoteSupport version from file", err);
					}
				}

				return currentVersion;
			}
		}

		public static bool IsUpdateNeeded() {
			string currentVersion;
			try {
				string latestVersionAvailable = LatestVersionAvailable;
				currentVersion = CurrentVersion;
				log.Debug("Current client version: " + currentVersion);
				log.Debug("Latest client version available: " + latestVersionAvailable);
				return !string.IsNullOrEmpty(latestVersionAvailable) && !string.IsNullOrEmpty(currentVersion) && new Version(currentVersion) < new Version(latestVersionAvailable);
			} catch (Exception err) {
				log.Error("Failed to check for updates", err);
				return false;
			}
		}

	}
}

using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;

namespace Common.Client.Helpers
{
    public static class WakeOnLanHelper
    {
        private static readonly ILog log = LogManager.GetLogger("WakeOnLanHelper");

        /// <summary>
        /// MAC addresses of this machine's Ethernet and wireless interfaces, as 12 hex digits.
        /// </summary>
        public static IEnumerable<string> GetMacAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(nic => nic.GetPhysicalAddress().ToString())
                .Where(mac => !string.IsNullOrEmpty(mac) && mac.Trim('0').Length > 0)
                .Distinct();
        }

        /// <summary>
        /// The address this machine is seen with, as the API's /ip route echoes it; null on failure.
        /// </summary>
        public static IPAddress GetPublicIPAddress()
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(20);
                    string answer = httpClient.GetStringAsync($"{Api.BaseUrl}/ip").Result;
                    return IPAddress.Parse(answer.Trim().Trim('"'));
                }
            }
            catch (Exception err)
            {
                log.Error("An error occurred while retrieving the public IP address", err);
                return null;
            }
        }
    }
}

using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Asks an SNTP server for the time and returns the reference time minus the local time, in
    /// milliseconds. The server comes from the "NetworkTime.Server" application setting.
    /// </summary>
    public static class NetworkTimeHelper
    {
        public static readonly string TimeServer = ConfigurationManager.AppSettings["NetworkTime.Server"] ?? "time.windows.com";
        public static readonly int TimeServerPort = int.TryParse(ConfigurationManager.AppSettings["NetworkTime.Port"], out var port) ? port : 123;
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static double GetTimeOffsetInMs()
        {
            var request = new byte[48];
            request[0] = 0x1B; // version 3, client mode

            using (var udpClient = new UdpClient())
            {
                udpClient.Client.ReceiveTimeout = 3000;
                udpClient.Connect(TimeServer, TimeServerPort);
                DateTime originate = DateTime.UtcNow;
                udpClient.Send(request, request.Length);
                IPEndPoint remote = null;
                byte[] answer = udpClient.Receive(ref remote);
                DateTime destination = DateTime.UtcNow;

                DateTime receive = ReadTimestamp(answer, 32);
                DateTime transmit = ReadTimestamp(answer, 40);
                return ((receive - originate) + (transmit - destination)).TotalMilliseconds / 2;
            }
        }

        private static DateTime ReadTimestamp(byte[] data, int offset)
        {
            ulong seconds = (ulong)data[offset] << 24 | (ulong)data[offset + 1] << 16 | (ulong)data[offset + 2] << 8 | data[offset + 3];
            ulong fraction = (ulong)data[offset + 4] << 24 | (ulong)data[offset + 5] << 16 | (ulong)data[offset + 6] << 8 | data[offset + 7];
            return NtpEpoch.AddMilliseconds(seconds * 1000 + fraction * 1000 / 0x100000000L);
        }
    }
}

// Stand-in for the vendor's servers: an SNTP time server (UDP) answering with this machine's clock.
using System.Net;
using System.Net.Sockets;

namespace StandInServer {

	static class TimeServer {
		private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static void Start(int port) {
			var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
			new Thread(() => {
				while (true) {
					try {
						IPEndPoint remote = null;
						byte[] request = udp.Receive(ref remote);
						if (request.Length < 48) {
							continue;
						}
						DateTime received = DateTime.UtcNow;
						var answer = new byte[48];
						answer[0] = 0x1C; // no leap warning, version 3, server mode
						answer[1] = 1; // stratum: primary reference
						// The client's transmit time comes back as the originate time.
						Buffer.BlockCopy(request, 40, answer, 24, 8);
						Write(answer, 16, received);
						Write(answer, 32, received);
						Write(answer, 40, DateTime.UtcNow);
						udp.Send(answer, answer.Length, remote);
					} catch (SocketException) {
						// A client that went away; keep serving.
					}
				}
			}) { IsBackground = true }.Start();
		}

		private static void Write(byte[] data, int offset, DateTime time) {
			ulong ticks = (ulong)(time - NtpEpoch).Ticks;
			ulong seconds = ticks / TimeSpan.TicksPerSecond;
			ulong fraction = (ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;
			for (int i = 0; i < 4; i++) {
				data[offset + 3 - i] = (byte)(seconds >> (8 * i));
				data[offset + 7 - i] = (byte)(fraction >> (8 * i));
			}
		}
	}
}

/*
 * Manages the client's TLS connection to a relay server. Connect opens a TCP socket to the
 * configured host and port, authenticates with TLS 1.2 against that host name, and sends a sharer
 * or viewer introduction message. It then starts a background thread that runs Listen. SendMessage
 * writes messages under a lock and counts the bytes uploaded. A one-second timer watches the
 * tryReconnect flag and, when it is set, disconnects and connects again. Disconnect clears the
 * listening flag, closes the stream and the socket, waits briefly for the listener thread, and
 * cancels any pending reconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using System.Web;
using Common.Client.Helpers;
using Common.Client.Interfaces;
using Common.Client.Messages;
using Common.Client.Models;
using log4net;

namespace Common.Client {
	public partial class NetworkManager : IUploadDownloadInfo {

		private static readonly ILog log = LogManager.GetLogger("NetworkManager");

		private readonly IProcessMessage messageProcessor;
		public readonly FileUploadHelper fileUploadHelper;
		private readonly DesktopHelper desktopHelper;
		public readonly IDisplayChatMessage chatMessageDisplayer;
		private readonly IDisplayStatusMessage statusMessageDisplayer;
		private Thread relayListener = null;
		private Timer reconnectingTimer = null;

		private readonly ConcurrentDictionary<int, UploadedFile> files;

		private readonly ConnectionInfo info;
		private bool isListening = false;
		private bool tryReconnect = false;

		internal TcpClient Client { get; private set; }
		internal SslStream Stream { get; private set; }

		public long NbBytesUploaded { get; private set; }
		public long NbBytesDownloaded { get; private set; }

		private readonly Object lockSend = new object();
		private readonly Object lockReconnect = new object();

		public NetworkManager(ConnectionInfo info, IProcessMessage messageProcessor, FileUploadHelper fileUploadHelper,
			DesktopHelper desktopHelper, IDisplayChatMessage chatMessageDisplayer, IDisplayStatusMessage statusMessageDisplayer) {

			this.info = info;
			this.messageProcessor = messageProcessor;
			this.fileUploadHelper = fileUploadHelper;
			this.desktopHelper = desktopHelper;
			this.chatMessageDisplayer = chatMessageDisplayer;
			this.statusMessageDisplayer = statusMessageDisplayer;

			files = new ConcurrentDictionary<int, UploadedFile>();

			// The first tick comes after one second, then one every second for as long as the
			// timer exists, whether or not a reconnect is pending.
			reconnectingTimer = new Timer(CallbackReconnect, null, 1000, 1000); 
		}

		private void CallbackReconnect(object state) {
			// TryEnter does not wait, so a tick that arrives while a reconnect is still running
			// returns at once instead of queuing behind it.
			if (Monitor.TryEnter(lockReconnect)) {
				try {
					if (tryReconnect) {
						log.Debug("Try reconnecting");
						// The flag is cleared before the attempt, and the catch sets it again. A
						// failing Connect is therefore retried on each later tick, about once a
						// second, until it succeeds.
						tryReconnect = false;
						Disconnect();
						Connect();
					}
				} catch (Exception err) {
					log.Error("An error occurred while trying to reconnect", err);
					tryReconnect = true;
				} finally {
					Monitor.Exit(lockReconnect);
				}
			}
		}

		internal void Connect(bool isWakingOnLan = false, bool isWolFirstAttempt = false) {
			// The TcpClient constructor connects synchronously and throws if the host cannot be
			// reached. Under the timer that exception is caught and retried; for other callers it
			// propagates.
			Client = new TcpClient(info.RelayHostname, info.Port);
			Stream = new SslStream(Client.GetStream(), false, CertificateUtils.App_CertificateValidation);

			try {
				// Only an IOException is caught here, and it is just logged, so Connect carries
				// on; other authentication exceptions propagate to the caller.
				Stream.AuthenticateAsClient(info.RelayHostname, null, SslProtocols.Tls12, false);
			} catch (System.IO.IOException err) {
				log.Error("An error occured while authenticating client", err);
				if (err.InnerException != null) {
					SocketException socketException = (err.InnerException as SocketException);
					if (socketException != null) {
						log.Error("This is the inner exception", socketException);
					}
				}
			}

			if (ConnectionInfo.IsSharerRole(info.Role)) {
				// The last argument is true only for the unattended sharer role; other sharer
				// roles send false.
				var sharerMessage = new SharerConnectionMessage(info.RoomId, info.Username, ConnectionInfo.ConnectionRole.UnattendedSharer.Equals(info.Role));
				Stream.Write(sharerMessage.GetRawMessage());
			} else {
				var viewerMessage = new ViewerConnectionMessage(info.RoomId, info.Username, info.UserId, Settings.GlobalSettings.MachineId, info.ComputerName, info.WebSessionId, info.Password, (byte)info.Role);
				Stream.Write(viewerMessage.GetRawMessage());
			}
			Stream.Flush();

			// Connected reflects the socket's last operation, so checking it after the
			// introduction write and flush catches a link that dropped during those steps.
			if (!Client.Connected) {
				log.Error("An error occurred while connecting to relay server: " + info.RelayHostname);
				throw new Exception("Failed to connect to remote host: " + info.RelayHostname + ":443");
			}

			// On wake-on-LAN retries, the chat notice and the viewer's room-state request happen
			// only on the first attempt, so they are not repeated for each retry.
			if (!isWakingOnLan || isWolFirstAttempt) {
				this.chatMessageDisplayer.DisplayChatMessage(Lang.Translate("V1", "System"), Lang.Translate("V1", "ConnectedToRelayServer"), false);
			}

			// Must be set before the room state request below and before the listener starts,
			// since SendMessage drops messages while it is false.
			this.isListening = true;

			if (ConnectionInfo.ConnectionRole.Viewer.Equals(info.Role) && (!isWakingOnLan || isWolFirstAttempt)) {
				statusMessageDisplayer.DisplayStatusMessage(Lang.Translate("V1", "PleaseWaitUntilAScreenIsShared"), null);

				// We ask to refresh room state
				GetRoomUsernamesMessage getRoomUsernamesMessage = new GetRoomUsernamesMessage(GetRoomUsernamesReason.UpdateRoomUserList, null);
				this.SendMessage(getRoomUsernamesMessage);
			}

			// A background thread does not keep the process alive on exit.
			relayListener = new Thread(() => { this.Listen(); });
			relayListener.IsBackground = true;
			relayListener.Priority = ThreadPriority.Normal;
			relayListener.Name = "Listen to relay server";
			relayListener.Start();
		}

		internal void Disconnect() {
			// Cleared first, so any SendMessage call arriving during shutdown returns without
			// writing.
			this.isListening = false;

			if (Stream != null) {
				Stream.Close();
				Stream = null;
			}
			if (Client != null) {
				Client.Close();
				Client = null;
			}
			if (relayListener != null) {
				// Waits at most one second, so the listener may still be running when Disconnect
				// returns.
				relayListener.Join(1000);
			}
			// A disconnected manager stays disconnected: a reconnect armed by the listener is dropped.
			tryReconnect = false;
		}

		internal void SendMessage(GenericMessage message) {
			// Null messages, and any message sent while not listening, are dropped silently with
			// no error.
			if (!this.isListening || message == null) {
				return;
			}

			lock (lockSend) {
				// Disconnect may clear the stream meanwhile, from the reconnect timer's thread.
				if (Stream?.CanWrite == true) {
					try {
						var rawMessage = message.GetRawMessage();
						Stream.Write(rawMessage);
						Stream.Flush();
						// Added only after a successful write and flush, using the length that
						// ParseMessageLength reads from the raw bytes; lockSend keeps concurrent
						// senders from racing on the counter.
						NbBytesUploaded += GenericMessage.ParseMessageLength(rawMessage);
					} catch (SocketException socketEx) {
						log.Error("Socket exception occurred while sending message type " + message.Type);
						log.Error(socketEx);
					} catch (Exception err) {
						log.Error("An error occurred while sending message type " + message.Type, err);
					}
				}
			}
		}

	}
}

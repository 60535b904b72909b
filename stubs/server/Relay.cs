// Stand-in for the vendor's servers: the relay (TLS) that joins a room's sharer and viewers, forwards their messages and records sessions.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using CentralizedAPI.Reports;
using Common.Client;
using Common.Client.Messages;

namespace StandInServer {

	class Peer {
		public SslStream Stream;
		public string Name;
		public int UserId;
		public bool IsSharer;
		public Room Room;
		public ParticipantConnection Participation;
		private readonly object writeLock = new object();

		public void Send(GenericMessage message) => Send(message.GetRawMessage());

		public void Send(byte[] raw) {
			try {
				lock (writeLock) {
					Stream.Write(raw);
					Stream.Flush();
				}
			} catch (Exception) {
				// The reader of this peer sees the broken connection and lets it leave.
			}
		}
	}

	class Room {
		public string Id;
		public Peer Sharer;
		public readonly List<Peer> Viewers = new List<Peer>();
		public readonly Dictionary<Guid, Peer> Pending = new Dictionary<Guid, Peer>();
		public Session Session;
		public IEnumerable<Peer> Everyone => Sharer == null ? Viewers : Viewers.Prepend(Sharer);
	}

	/// <summary>
	/// Room state is read and changed under Store.Gate.
	/// </summary>
	static class Relay {
		private static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
		private static X509Certificate2 certificate;

		public static void Start(X509Certificate2 serverCertificate, int port) {
			certificate = serverCertificate;
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() => {
				while (true) {
					var client = listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		public static bool IsSharing(string roomId) => rooms.TryGetValue(roomId, out var room) && room.Sharer != null;

		private static void Serve(TcpClient client) {
			var peer = new Peer();
			try {
				using (client) {
					peer.Stream = new SslStream(client.GetStream(), false);
					peer.Stream.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
					byte[] raw = GenericMessage.Read(peer.Stream, out int bytesRead, Quiet);
					if (bytesRead < GenericMessage.CommonHeaderLength) {
						return;
					}
					Join(peer, raw);
					// A refused peer stays connected until it leaves; what it sends goes nowhere.
					while (true) {
						raw = GenericMessage.Read(peer.Stream, out bytesRead, Quiet);
						if (bytesRead < GenericMessage.CommonHeaderLength) {
							break;
						}
						Handle(peer, raw);
					}
				}
			} catch (Exception) {
				// The connection ended.
			} finally {
				Leave(peer);
			}
		}

		private static void Quiet(string content, object[] args) { }

		private static void Join(Peer peer, byte[] raw) {
			var type = GenericMessage.ParseMessageType(raw);
			lock (Store.Gate) {
				if (type == MessageType.SharerConnection) {
					var message = (SharerConnectionMessage)SharerConnectionMessage.GetMessage(raw);
					// A room is a computer the API issued.
					var computer = Store.ComputerById(message.RoomId);
					if (computer == null) {
						peer.Send(new CannotConnectMessage(CannotConnectReason.UnattendedComputerNotRegistered));
						return;
					}
					if (!rooms.TryGetValue(message.RoomId, out var room)) {
						rooms[message.RoomId] = room = new Room() { Id = message.RoomId };
					}
					if (room.Sharer != null) {
						peer.Send(new CannotConnectMessage(CannotConnectReason.SharerAlreadyExist));
						return;
					}
					peer.Name = message.Username;
					peer.UserId = computer.OwnerUserId;
					peer.IsSharer = true;
					peer.Room = room;
					room.Sharer = peer;
					if (room.Session != null) {
						Participate(room, peer);
						Notice(room, peer.Name + " JOINED");
					}
					SendUserList(room);
				} else if (type == MessageType.ViewerConnection) {
					var message = (ViewerConnectionMessage)ViewerConnectionMessage.GetMessage(raw);
					if (!rooms.TryGetValue(message.RoomId, out var room) || room.Sharer == null) {
						peer.Send(new CannotConnectMessage(CannotConnectReason.SharerIsNotConnected));
						return;
					}
					if (Store.TrialDaysLeft(Store.ComputerById(room.Id)) <= 0) {
						peer.Send(new CannotConnectMessage(CannotConnectReason.TrialExpired));
						return;
					}
					peer.Name = message.Username;
					peer.UserId = message.UserId;
					peer.Room = room;
					// The viewer waits until the room's sharer has checked its password.
					var requestId = Guid.NewGuid();
					room.Pending[requestId] = peer;
					room.Sharer.Send(new ValidatePasswordMessage(false, false, requestId, message.Password));
				}
			}
		}

		private static void Handle(Peer peer, byte[] raw) {
			var type = GenericMessage.ParseMessageType(raw);
			List<Peer> targets;
			lock (Store.Gate) {
				var room = peer.Room;
				if (room == null) {
					return;
				}
				if (type == MessageType.ValidatePassword && peer == room.Sharer) {
					var answer = (ValidatePasswordMessage)ValidatePasswordMessage.GetMessage(raw);
					if (answer.isValidationAnswer && room.Pending.Remove(answer.UniqueId, out var viewer)) {
						if (answer.IsValidPassword) {
							Admit(room, viewer);
						} else {
							viewer.Room = null;
							viewer.Send(new CannotConnectMessage(CannotConnectReason.InvalidPassword));
						}
					}
					return;
				}
				if (type == MessageType.GetRoomUsernames) {
					peer.Send(new GetRoomUsernamesMessage(GetRoomUsernamesReason.UpdateRoomUserList, Names(room)));
					return;
				}
				if (type == MessageType.SharerHasLeft && peer == room.Sharer) {
					LeaveRoom(peer);
					return;
				}
				if (peer != room.Sharer && !room.Viewers.Contains(peer)) {
					return;
				}
				// Chat goes to everyone else in the room; the rest goes from the sharer to the viewers and back.
				if (type == MessageType.Chat) {
					targets = room.Everyone.Where(p => p != peer).ToList();
				} else if (peer == room.Sharer) {
					targets = room.Viewers.ToList();
				} else {
					targets = room.Sharer == null ? new List<Peer>() : new List<Peer>() { room.Sharer };
				}
			}
			foreach (var target in targets) {
				target.Send(raw);
			}
		}

		private static void Admit(Room room, Peer viewer) {
			var computer = Store.ComputerById(room.Id);
			room.Viewers.Add(viewer);
			if (room.Session == null) {
				room.Session = new Session() {
					OwnerUserId = computer.OwnerUserId,
					Report = new DetailedSession() { Id = Store.NextId(), RemoteSupportId = room.Id, StartedAt = DateTime.UtcNow }
				};
				Store.Sessions.Add(room.Session);
				Participate(room, room.Sharer);
			}
			Participate(room, viewer);
			Notice(room, viewer.Name + " JOINED");
			SendUserList(room);
			int? trialDaysLeft = Store.TrialDaysLeft(computer);
			if (trialDaysLeft != null) {
				viewer.Send(new LicenseIsTrialMessage(trialDaysLeft.Value));
			}
		}

		private static void Leave(Peer peer) {
			lock (Store.Gate) {
				LeaveRoom(peer);
			}
		}

		private static void LeaveRoom(Peer peer) {
			var room = peer.Room;
			if (room == null) {
				return;
			}
			peer.Room = null;
			foreach (var pending in room.Pending.Where(p => p.Value == peer).ToList()) {
				room.Pending.Remove(pending.Key);
			}
			if (peer == room.Sharer) {
				room.Sharer = null;
				Depart(peer);
				foreach (var viewer in room.Viewers) {
					viewer.Send(new SharerHasLeftMessage());
				}
				// Viewers still waiting for a password check can no longer be admitted.
				foreach (var pending in room.Pending.Values) {
					pending.Room = null;
					pending.Send(new CannotConnectMessage(CannotConnectReason.SharerIsNotConnected));
				}
				room.Pending.Clear();
			} else if (room.Viewers.Remove(peer)) {
				Depart(peer);
				if (room.Viewers.Count == 0) {
					room.Sharer?.Send(new NoViewerLeftRelayMessage());
					Depart(room.Sharer);
					room.Session.Report.EndedAt = DateTime.UtcNow;
					room.Session.Report.Duration = (room.Session.Report.EndedAt - room.Session.Report.StartedAt).TotalMinutes;
					room.Session = null;
				}
			} else {
				return;
			}
			Notice(room, peer.Name + " LEFT");
			SendUserList(room);
		}

		private static void Participate(Room room, Peer peer) {
			peer.Participation = new ParticipantConnection() { UserId = peer.UserId, Username = peer.Name, ConnectedAt = DateTime.UtcNow };
			room.Session.Report.ParticipantConnections.Add(peer.Participation);
		}

		private static void Depart(Peer peer) {
			if (peer?.Participation != null) {
				peer.Participation.DisconnectedAt = DateTime.UtcNow;
				peer.Participation.Duration = (peer.Participation.DisconnectedAt - peer.Participation.ConnectedAt).TotalMinutes;
				peer.Participation = null;
			}
		}

		private static void Notice(Room room, string text) {
			foreach (var peer in room.Everyone) {
				peer.Send(new ChatMessage("RELAY", text));
			}
		}

		private static List<string> Names(Room room) => room.Everyone.Select(p => p.Name).ToList();

		private static void SendUserList(Room room) {
			foreach (var peer in room.Everyone) {
				peer.Send(new GetRoomUsernamesMessage(GetRoomUsernamesReason.UpdateRoomUserList, Names(room)));
			}
		}
	}
}

// Stand-in for the vendor's servers: the state they keep (accounts, signatures, computers, address books, sessions), in memory.
using System.Security.Cryptography;
using CentralizedAPI.Reports;
using CentralizedAPI.Responses;
using Common.Client.Models;

namespace StandInServer {

	class User {
		public int Id;
		public string UserName;
		public string Password;
		public string DisplayName;
		public bool IsMachine;
		public string MachineId;
		public ClientSubscriptionResponse Subscription;
		public string ResetToken;
	}

	class Computer {
		public string MachineId;
		public string RemoteSupportId;
		public DateTime TrialStartedAt;
		public int OwnerUserId;
		public bool IsUnattendedEnabled;
		public bool IsWakeOnLanEnabled;
		public string LastIpAddress;
		public string LastMacAddresses;
	}

	class Session {
		public DetailedSession Report;
		public int OwnerUserId;
	}

	class Customization {
		public CustomizationInfo Info;
		public byte[] Logo;
		public string LogoExtension;
	}

	/// <summary>
	/// Every read and change holds Gate.
	/// </summary>
	static class Store {
		/// <summary>Trial length, as Product.TrialDurationDays.</summary>
		public const int TrialDurationDays = 15;
		public const string RelayAddress = "localhost";
		public const int RelayPort = 5444;

		public static readonly object Gate = new object();
		public static readonly List<User> Users = new List<User>();
		public static readonly Dictionary<Guid, (string Key, User User)> Signatures = new Dictionary<Guid, (string, User)>();
		public static readonly List<Computer> Computers = new List<Computer>();
		public static readonly List<UserComputerResponse> UserComputers = new List<UserComputerResponse>();
		public static readonly List<UserComputerFolderResponse> Folders = new List<UserComputerFolderResponse>();
		public static readonly List<Session> Sessions = new List<Session>();
		public static readonly Dictionary<Guid, Customization> Customizations = new Dictionary<Guid, Customization>();
		public static string LatestVersion = "3.0.0.0";
		private static int lastId = 0;

		public static int NextId() => ++lastId;

		public static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();

		public static LoginResponse NewSignature(User user) {
			var guid = Guid.NewGuid();
			var key = NewSecret();
			Signatures[guid] = (key, user);
			return new LoginResponse() { SignatureGuid = guid, SignatureKey = key };
		}

		/// <summary>
		/// The signer of a request, checked as SignatureHelper signs it; null when unsigned or wrong.
		/// </summary>
		public static User CheckSignature(string method, string uri, string guid, string signature, string timestamp, string body) {
			if (!Guid.TryParse(guid, out var signatureGuid) || signature == null || timestamp == null || !Signatures.TryGetValue(signatureGuid, out var entry)) {
				return null;
			}
			string data = method + "/" + uri + signatureGuid + timestamp + body;
			var expected = Convert.ToHexString(HMACSHA256.HashData(System.Text.Encoding.UTF8.GetBytes(entry.Key), System.Text.Encoding.UTF8.GetBytes(data))).ToLowerInvariant();
			return expected == signature ? entry.User : null;
		}

		public static User FindUser(string userName) => Users.FirstOrDefault(u => !u.IsMachine && string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));

		/// <summary>
		/// A computer is first seen by its machine ID; it then gets a remote-support ID and its trial starts.
		/// </summary>
		public static Computer ComputerByMachineId(string machineId) {
			var computer = Computers.FirstOrDefault(c => c.MachineId == machineId);
			if (computer == null) {
				string id;
				do { id = RandomNumberGenerator.GetInt32(100000000, 999999999).ToString(); } while (Computers.Any(c => c.RemoteSupportId == id));
				computer = new Computer() { MachineId = machineId, RemoteSupportId = id, TrialStartedAt = DateTime.UtcNow };
				Computers.Add(computer);
			}
			return computer;
		}

		public static Computer ComputerById(string remoteSupportId) => Computers.FirstOrDefault(c => c.RemoteSupportId == remoteSupportId);

		public static GetComputerResponse Answer(Computer computer) => new GetComputerResponse() {
			RemoteSupportId = computer.RemoteSupportId, RelayAddress = RelayAddress, RelayPort = RelayPort, TrialStartedAt = computer.TrialStartedAt
		};

		/// <summary>
		/// Days of trial left for a computer whose owner has no subscription; null when it is paid for.
		/// </summary>
		public static int? TrialDaysLeft(Computer computer) {
			var owner = Users.FirstOrDefault(u => u.Id == computer.OwnerUserId);
			if (owner?.Subscription != null) {
				return null;
			}
			return (int)Math.Ceiling((computer.TrialStartedAt.AddDays(TrialDurationDays) - DateTime.UtcNow).TotalDays);
		}

		public static ClientUserInfoResponse UserInfo(User user) => new ClientUserInfoResponse() {
			UserId = user.Id, UserName = user.UserName, DisplayName = user.DisplayName, IsAdmin = !user.IsMachine, Subscription = user.Subscription
		};

		/// <summary>
		/// Finished sessions of a user's computers or with the user among the participants, ended within the range.
		/// </summary>
		public static List<DetailedSession> SessionsOf(User user, DateTime from, DateTime to) => Sessions
			.Where(s => s.OwnerUserId == user.Id || s.Report.ParticipantConnections.Any(p => p.UserId == user.Id))
			.Select(s => s.Report)
			.Where(r => r.EndedAt != default && r.EndedAt >= from && r.StartedAt <= to)
			.ToList();
	}
}

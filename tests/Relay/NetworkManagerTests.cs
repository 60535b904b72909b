using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Client;
using Common.Client.Messages;
using Common.Client.Models;
using RemoteSupport.Tests.Api;
using Xunit;
using Role = Common.Client.Models.ConnectionInfo.ConnectionRole;

namespace RemoteSupport.Tests.Relay {
	[Collection("StandIn")]
	public class NetworkManagerTests {

		[Fact]
		public void Viewer_is_admitted_after_the_sharer_checks_its_password_and_chats_both_ways() {
			string room = Party.NewRoom();
			using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
			using (var viewer = new Party(Role.Viewer, room, "Val", "pw1")) {
				viewer.WaitForJoin("Val");
				sharer.WaitFor<GetRoomUsernamesMessage>(m => m.RoomUsernames.SequenceEqual(new[] { "Sam", "Val" }));
				Assert.Contains(Lang.Translate("V1", "ConnectedToRelayServer"), viewer.Chats.First());

				viewer.Network.SendMessage(new ChatMessage("Val", "hello"));
				sharer.Network.SendMessage(new ChatMessage("Sam", "hi Val"));
				Assert.Equal("Val", sharer.WaitFor<ChatMessage>(m => m.Text == "hello").Username);
				viewer.WaitFor<ChatMessage>(m => m.Text == "hi Val");

				viewer.Network.Disconnect();
				sharer.WaitFor<NoViewerLeftRelayMessage>();
			}
		}

		[Fact]
		public void Relay_refuses_wrong_password_second_sharer_and_empty_room() {
			string room = Party.NewRoom();
			using (var empty = new Party(Role.Viewer, room, "Val", "pw1")) {
				Assert.Equal(CannotConnectReason.SharerIsNotConnected, empty.WaitFor<CannotConnectMessage>().Reason);
			}
			using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
			using (var second = new Party(Role.Sharer, room, "Sue", "pw2"))
			using (var viewer = new Party(Role.Viewer, room, "Val", "wrong")) {
				Assert.Equal(CannotConnectReason.SharerAlreadyExist, second.WaitFor<CannotConnectMessage>().Reason);
				var refused = viewer.WaitFor<CannotConnectMessage>();
				Assert.Equal(CannotConnectReason.InvalidPassword, refused.Reason);
				Assert.Equal(Lang.Translate("V3", "InvalidPassword"), refused.GetTextReason());
				Assert.DoesNotContain(sharer.Messages.OfType<ChatMessage>(), m => m.Text.Contains("Val") || m.Username == "RELAY");
			}
		}

		[Fact]
		public void File_sent_in_upload_parts_arrives_whole() {
			string room = Party.NewRoom();
			string source = Path.GetTempFileName();
			var content = new byte[150000];
			new Random(1).NextBytes(content);
			File.WriteAllBytes(source, content);
			using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
			using (var viewer = new Party(Role.Viewer, room, "Val", "pw1")) {
				viewer.WaitForJoin("Val");
				viewer.Network.fileUploadHelper.SendFile(viewer.Network, source);
				sharer.WaitForChat("> File received: ");
				Assert.Equal(content, File.ReadAllBytes(Path.Combine(sharer.DownloadDirectory, Path.GetFileName(source))));
			}
			File.Delete(source);
		}

		[Fact]
		public void Dropped_connection_is_reestablished_by_the_reconnect_timer() {
			string room = Party.NewRoom();
			using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
			using (var viewer = new Party(Role.Viewer, room, "Val", "pw1")) {
				viewer.WaitForJoin("Val");
				sharer.Network.Client.Client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
				viewer.WaitFor<SharerHasLeftMessage>();
				sharer.WaitForChat(Lang.Translate("V1", "ConnectedToRelayServer"), 2);

				viewer.Network.SendMessage(new ChatMessage("Val", "still there?"));
				sharer.WaitFor<ChatMessage>(m => m.Text == "still there?");
			}
		}

		[Fact]
		public async Task Finished_session_shows_in_the_reports_and_takes_a_comment() {
			await StandIn.SignInMachine();
			var computer = await UserClient.GetCurrentComputerAsync();
			using (var sharer = new Party(Role.Sharer, computer.RemoteSupportId, "Sam", "pw1")) {
				using (var viewer = new Party(Role.Viewer, computer.RemoteSupportId, "Val", "pw1", 42)) {
					viewer.WaitForJoin("Val");
				}
				sharer.WaitFor<NoViewerLeftRelayMessage>();
			}

			var session = (await UserClient.GetReport(DateTime.UtcNow.AddHours(-1))).Last(s => s.RemoteSupportId == computer.RemoteSupportId);
			Assert.Equal(new[] { "Sam", "Val" }, session.ParticipantConnections.Select(p => p.Username));
			Assert.Equal(42, session.ParticipantConnections[1].UserId);
			Assert.True(session.EndedAt >= session.ParticipantConnections[1].DisconnectedAt);
			Assert.True((await UserClient.GetSumUpReport("last7days")).TotalSessions >= 1);
			Assert.Equal(0, (await UserClient.GetSumUpReport("custom", DateTime.UtcNow.AddDays(-9), DateTime.UtcNow.AddDays(-8))).TotalSessions);

			Assert.True(await UserClient.ChangeSessionComment(session.Id, "printer fixed"));
			Assert.Equal("printer fixed", (await UserClient.GetReport()).Single(s => s.Id == session.Id).Comment);
		}

		[Fact]
		public async Task Viewer_gets_the_trial_notice_until_the_trial_expires() {
			string room = Party.NewRoom();
			using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1")) {
				using (var viewer = new Party(Role.Viewer, room, "Val", "pw1")) {
					Assert.Equal(Product.TrialDurationDays, viewer.WaitFor<LicenseIsTrialMessage>().TrialDaysLeft);
				}
				await StandIn.MoveTrialStartBack(room, Product.TrialDurationDays + 1);
				using (var late = new Party(Role.Viewer, room, "Vic", "pw1")) {
					Assert.Equal(CannotConnectReason.TrialExpired, late.WaitFor<CannotConnectMessage>().Reason);
				}
			}
		}
	}
}

/*
 * Exercises NetworkManager end to end through the relay, with Party objects as sharer and viewer:
 * admission after the sharer's password check, chat both ways, refusals with their reasons, a file
 * sent in upload parts, a dropped connection and its reconnect, and the trial notice. Each test
 * asks the API for a new room so no two tests share one. Party's constructor connects at once, so
 * the order of the using statements is the order in which parties reach the relay.
 */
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

namespace RemoteSupport.Tests.Relay
{
    /// <summary>
    /// Tests sharing this collection name never run in parallel with each other.
    /// </summary>
    [Collection("StandIn")]
    public class NetworkManagerTests
    {
        [Fact]
        public async Task ViewerIsAdmittedAfterTheSharerChecksItsPasswordAndChatsBothWays()
        {
            string room = await Party.NewRoom();
            using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
            using (var viewer = new Party(Role.Viewer, room, "Val", "pw1"))
            {
                // The viewer's own join notice shows the sharer let it in.
                viewer.WaitForJoin("Val");
                // The sharer's list must end up holding exactly both usernames, in join order.
                sharer.WaitFor<GetRoomUsernamesMessage>(m => m.RoomUsernames.SequenceEqual(new[] { "Sam", "Val" }));
                // Besides the list the relay sends at the join, the viewer gets the one it asked for.
                Assert.True(SpinWait.SpinUntil(() => viewer.Messages.OfType<GetRoomUsernamesMessage>().Count() >= 2, 5000));
                // The viewer's first chat line is the notice that it reached the relay.
                Assert.Contains(Lang.Translate("V1", "ConnectedToRelayServer"), viewer.Chats.First());

                viewer.Network.SendMessage(new ChatMessage("Val", "hello"));
                sharer.Network.SendMessage(new ChatMessage("Sam", "hi Val"));
                // The relay keeps the sender's username on the forwarded chat.
                Assert.Equal("Val", sharer.WaitFor<ChatMessage>(m => m.Text == "hello").Username);
                viewer.WaitFor<ChatMessage>(m => m.Text == "hi Val");

                viewer.Network.Disconnect();
                // After the only viewer disconnects, the sharer is told no viewer is left.
                sharer.WaitFor<NoViewerLeftRelayMessage>();
            }
        }

        [Fact]
        public async Task RelayRefusesWrongPasswordSecondSharerEmptyRoomAndUnissuedRoom()
        {
            string room = await Party.NewRoom();
            using (var empty = new Party(Role.Viewer, room, "Val", "pw1"))
            using (var unissued = new Party(Role.Sharer, "000000000", "Sid", "pw1"))
            {
                // A viewer in a room with no sharer is refused because no sharer is connected.
                Assert.Equal(CannotConnectReason.SharerIsNotConnected, empty.WaitFor<CannotConnectMessage>().Reason);
                // A sharer using an ID the API never issued is refused as an unregistered
                // computer.
                Assert.Equal(CannotConnectReason.UnattendedComputerNotRegistered, unissued.WaitFor<CannotConnectMessage>().Reason);
            }
            using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
            using (var second = new Party(Role.Sharer, room, "Sue", "pw2"))
            using (var viewer = new Party(Role.Viewer, room, "Val", "wrong"))
            {
                // The first sharer was constructed first and holds the room, so the second is
                // refused.
                Assert.Equal(CannotConnectReason.SharerAlreadyExist, second.WaitFor<CannotConnectMessage>().Reason);
                var refused = viewer.WaitFor<CannotConnectMessage>();
                Assert.Equal(CannotConnectReason.InvalidPassword, refused.Reason);
                Assert.Equal(Lang.Translate("V3", "InvalidPassword"), refused.GetTextReason());
                // The refused viewer leaves no trace on the sharer: no chat names it and none
                // comes from the relay.
                Assert.DoesNotContain(sharer.Messages.OfType<ChatMessage>(), m => m.Text.Contains("Val") || m.Username == "RELAY");
            }
        }

        [Fact]
        public async Task FileSentInUploadPartsArrivesWhole()
        {
            string room = await Party.NewRoom();
            string source = Path.GetTempFileName();
            var content = new byte[150000];
            // A fixed seed gives the same bytes on every run, so a failure can be reproduced.
            new Random(1).NextBytes(content);
            File.WriteAllBytes(source, content);
            using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
            using (var viewer = new Party(Role.Viewer, room, "Val", "pw1"))
            {
                viewer.WaitForJoin("Val");
                viewer.Network.fileUploadHelper.SendFile(viewer.Network, source);
                sharer.WaitForChat("> File received: ");
                // The file lands in the sharer's download folder under its original name;
                // Party.Dispose deletes that folder.
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(sharer.DownloadDirectory, Path.GetFileName(source))));
            }
            File.Delete(source);
        }

        [Fact]
        public async Task DroppedConnectionIsReestablishedByTheReconnectTimerButAMessageTheProcessorFailsOnIsNoDrop()
        {
            string room = await Party.NewRoom();
            using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
            using (var viewer = new Party(Role.Viewer, room, "Val", "pw1"))
            {
                viewer.WaitForJoin("Val");
                // Shutting the sharer's socket both ways drops the connection without
                // disconnecting through NetworkManager.
                sharer.Network.Client.Client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                viewer.WaitFor<SharerHasLeftMessage>();
                // A second connected notice on the sharer shows the reconnect happened.
                sharer.WaitForChat(Lang.Translate("V1", "ConnectedToRelayServer"), 2);

                // This text makes the sharer's ProcessMessage throw; the next chat must still
                // arrive and the connected count must stay at two, so no reconnect followed.
                viewer.Network.SendMessage(new ChatMessage("Val", sharer.RefusedText));
                viewer.Network.SendMessage(new ChatMessage("Val", "still there?"));
                sharer.WaitFor<ChatMessage>(m => m.Text == "still there?");
                Assert.Equal(2, sharer.Chats.Count(c => c.Contains(Lang.Translate("V1", "ConnectedToRelayServer"))));
            }
        }

        [Fact]
        public async Task ViewerGetsTheTrialNoticeUntilTheTrialExpires()
        {
            string room = await Party.NewRoom();
            using (var sharer = new Party(Role.Sharer, room, "Sam", "pw1"))
            {
                using (var viewer = new Party(Role.Viewer, room, "Val", "pw1"))
                {
                    // A new room starts with the full trial, so the days left equal the trial
                    // duration.
                    Assert.Equal(Product.TrialDurationDays, viewer.WaitFor<LicenseIsTrialMessage>().TrialDaysLeft);
                }
                // Moving the trial start back one day past its length expires it: with a trial of
                // N days, the start moves back N + 1 days.
                await StandIn.MoveTrialStartBack(room, Product.TrialDurationDays + 1);
                using (var late = new Party(Role.Viewer, room, "Vic", "pw1"))
                {
                    Assert.Equal(CannotConnectReason.TrialExpired, late.WaitFor<CannotConnectMessage>().Reason);
                }
            }
        }
    }
}

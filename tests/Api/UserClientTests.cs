using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CentralizedAPI.Requests;
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Settings;
using Xunit;

namespace RemoteSupport.Tests.Api
{
    /// <summary>
    /// Joins the StandIn collection, whose definition turns off parallel runs, because every test
    /// here changes UserClient's static sign-in and user info.
    /// </summary>
    [Collection("StandIn")]
    public class UserClientTests
    {
        [Fact]
        public async Task AccountRegistersSignsInAndClaimsThisComputer()
        {
            string name = StandIn.NewUserName();
            // The test expects null from RegisterAsync on success; a repeated name gives an error
            // whose type is UsernameAlreadyTaken.
            Assert.Null(await UserClient.RegisterAsync(name, "secret", "Ann"));
            Assert.Equal("UsernameAlreadyTaken", (await UserClient.RegisterAsync(name, "other", "Ann")).type);
            // A subscription key the server does not know makes registration fail with
            // InvalidSubscriptionKey and a non-empty title that can be shown to the user.
            var refused = await UserClient.RegisterAsync(StandIn.NewUserName(), "secret", "Bob", "SOME-KEY");
            Assert.Equal("InvalidSubscriptionKey", refused.type);
            Assert.False(string.IsNullOrEmpty(refused.title));

            Assert.False(await UserClient.UserLoginAsync(name, "wrong"));
            // Even with a wrong password, the existence check still reports the name as taken.
            Assert.Equal("UsernameAlreadyTaken", (await UserClient.GetUserExistsResponseAsync(name, "wrong")).type);
            Assert.True(await UserClient.UserLoginAsync(name, "secret"));
            await UserClient.RefreshUserInfoAsync();
            Assert.True(UserClient.WaitForUserInfo(1));
            Assert.Equal(name, UserClient.userInfo.UserName);
            // The account was registered without a key, so its user info has no subscription.
            Assert.Null(UserClient.userInfo.Subscription);

            Assert.True(await UserClient.LogoutAsync());
            // After logout, no user is signed in, so claiming this computer is expected to fail.
            Assert.False(await UserClient.ClaimCurrentComputerAsync());
        }

        [Fact]
        public async Task RefusedSignatureGets401AndUserInfoRetriesAfterMachineLogin()
        {
            GlobalSettings.SignatureKey = "not-a-key-the-server-gave";
            await UserClient.RefreshUserInfoAsync();
            Assert.True(UserClient.IsLoggedIn);
            // The test expects RefreshUserInfoAsync to get past the refusal by signing the machine
            // in again, which stores a new signature key.
            Assert.NotEqual("not-a-key-the-server-gave", GlobalSettings.SignatureKey);
            Assert.Null(UserClient.userInfo.UserName);
            Assert.False(UserClient.userInfo.IsAdmin);

            UserClient.userInfo.DisplayName = "Front desk";
            Assert.True(await UserClient.ChangeUserInfoAsync(UserClient.userInfo));
            await UserClient.RefreshUserInfoAsync();
            Assert.Equal("Front desk", UserClient.userInfo.DisplayName);

            // A server error is not taken for user info: waiters are not released.
            var client = typeof(UserClient).GetField("client", BindingFlags.NonPublic | BindingFlags.Static);
            object server = client.GetValue(null);
            client.SetValue(null, new HttpClient(new ServerError()));
            try
            {
                await UserClient.RefreshUserInfoAsync();
                // With 0 as its argument, WaitForUserInfo must return false, and the display name
                // set earlier must survive the failed refresh.
                Assert.False(UserClient.WaitForUserInfo(0));
                Assert.Equal("Front desk", UserClient.userInfo.DisplayName);
            }
            finally
            {
                client.SetValue(null, server);
            }
            // Refreshes once more through the restored client, so user info is read from the
            // server again before the next test.
            await UserClient.RefreshUserInfoAsync();
        }

        /// <summary>
        /// Answers every request with status 500 and a JSON body carrying only a title, without
        /// sending anything over the network.
        /// </summary>
        private sealed class ServerError : HttpMessageHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent("{\"title\":\"Server error\"}") });
        }

        [Fact]
        public async Task SubscriptionAboveVersion1TurnsAdministrationModeOn()
        {
            string name = StandIn.NewUserName();
            await UserClient.RegisterAsync(name, "secret", "Ann");
            Assert.True(await UserClient.UserLoginAsync(name, "secret"));
            // Gives the account a subscription of version 2 through the test-only route; after a
            // refresh, the test expects administration mode and console access.
            await StandIn.GiveSubscription(name, 2);
            await UserClient.RefreshUserInfoAsync();
            Assert.True(UserClient.IsAdministrationMode);
            Assert.True(UserClient.HasAccessToAdministrationConsole);

            UserClient.userInfo.DisplayName = "Ann B.";
            Assert.True(await UserClient.ChangeUserInfoAsync(UserClient.userInfo));
            Assert.Equal("Ann B.", UserClient.userInfo.DisplayName);

            // The recursive delete keeps its flag on the administration route.
            var parent = await UserClient.AddOrEditUserComputerFolder(new UserComputerFolderResponse() { Name = "Office" });
            await UserClient.AddOrEditUserComputerFolder(new UserComputerFolderResponse() { Name = "Desks", ParentId = parent.Id });
            // Null means the recursive delete succeeded, and the parent folder is then gone from
            // the address book.
            Assert.Null(await UserClient.DeleteUserComputerFolder(parent.Id, true));
            Assert.DoesNotContain((await UserClient.GetUserComputersAsync()).UserComputerFolders, f => f.Id == parent.Id);
            // Signs the machine in again, because this test left Ann signed in with administration
            // mode on.
            await StandIn.SignInMachine();
        }

        [Fact]
        public async Task CurrentComputerAndRelayLookup()
        {
            await StandIn.SignInMachine();
            var computer = await UserClient.GetCurrentComputerAsync();
            Assert.True(UserClient.WaitForCurrentComputerInfo(1));
            Assert.Equal(9, computer.RemoteSupportId.Length);
            Assert.Equal("localhost", computer.RelayAddress);
            Assert.Equal(5444, computer.RelayPort);
            // The machine's trial started when the server first saw it, so it must lie within the
            // trial length.
            Assert.True(DateTime.UtcNow - computer.TrialStartedAt < TimeSpan.FromDays(Product.TrialDurationDays));

            var relay = await UserClient.GetComputerRelayAsync(computer.RemoteSupportId);
            Assert.Equal(computer.RelayPort, relay.RelayPort);
            Assert.Null(await UserClient.GetComputerRelayAsync("000000000"));
        }

        [Fact]
        public async Task WakeOnLANAndUnattendedStateShowInTheAddressBook()
        {
            await StandIn.SignInMachine();
            var computer = await UserClient.GetCurrentComputerAsync();
            // Sends this machine's addresses first, so the address book entry made below has an IP
            // address and MAC addresses to show.
            Assert.NotNull(await UserClient.UpdateCurrentComputerAddressesAsync());
            Assert.True(await UserClient.UpdateCurrentComputerWolEnabledAsync(true));
            Assert.True(await UserClient.NotifyUnattendedEnabledAsync(computer.RemoteSupportId, true));
            var entry = await UserClient.AddOrEditUserComputerAsync(new UserComputerResponse() { RemoteSupportId = computer.RemoteSupportId, Name = "Here" });

            var listed = (await UserClient.GetUserComputersAsync()).UserComputers.Single(c => c.UserComputerId == entry.UserComputerId);
            Assert.True(listed.IsWakeOnLanEnabled);
            Assert.True(listed.IsUnattendedEnabled);
            Assert.False(listed.IsConnected);
            Assert.Equal("127.0.0.1", listed.LastIpv4Address);
            // The stored MAC addresses are separated by semicolons; the first one must be the
            // first address WakeOnLanHelper finds on this machine.
            Assert.Equal(WakeOnLanHelper.GetMacAddresses().First(), listed.LastMacAddresses.Split(';')[0]);
            // Deletes the entry it made, so the address book does not grow with each run.
            Assert.True(await UserClient.DeleteUserComputerAsync(entry.UserComputerId));
        }

        [Fact]
        public async Task AddressBookFoldersAndComputers()
        {
            await StandIn.SignInMachine();
            var parent = await UserClient.AddOrEditUserComputerFolder(new UserComputerFolderResponse() { Name = "Office" });
            var child = await UserClient.AddOrEditUserComputerFolder(new UserComputerFolderResponse() { Name = "Desks", ParentId = parent.Id });
            var computer = await UserClient.AddOrEditUserComputerAsync(new UserComputerResponse() { RemoteSupportId = "123456789", Name = "Desk 1", FolderId = child.Id });
            computer.Name = "Desk 2";
            // Sending the entry back with its existing ID edits it instead of adding a second one,
            // and the reply carries the new name.
            Assert.Equal("Desk 2", (await UserClient.AddOrEditUserComputerAsync(computer)).Name);

            var book = await UserClient.GetUserComputersAsync();
            Assert.Equal("Desks", book.UserComputers.Single(c => c.UserComputerId == computer.UserComputerId).FolderName);
            Assert.Contains(book.UserComputerFolders, f => f.Id == child.Id && f.ParentId == parent.Id);

            // Without the recursive flag, deleting a folder that holds a subfolder is refused with
            // FolderNotEmpty.
            Assert.Equal("FolderNotEmpty", (await UserClient.DeleteUserComputerFolder(parent.Id)).type);
            Assert.Null(await UserClient.DeleteUserComputerFolder(parent.Id, true));
            book = await UserClient.GetUserComputersAsync();
            Assert.DoesNotContain(book.UserComputerFolders, f => f.Id == child.Id);
            // The recursive delete removes the child folder and the computer inside it as well.
            Assert.DoesNotContain(book.UserComputers, c => c.UserComputerId == computer.UserComputerId);
            // Deleting the computer again fails, because the recursive delete already removed it.
            Assert.False(await UserClient.DeleteUserComputerAsync(computer.UserComputerId));
        }

        [Fact]
        public async Task PasswordResetWithTheTokenSentByTheServer()
        {
            string name = StandIn.NewUserName();
            await UserClient.RegisterAsync(name, "old", "Ann");
            // Null means the server made a reset token; the test reads that token through a
            // test-only route.
            Assert.Null(await UserClient.CreateResetPasswordToken(name));
            string token = await StandIn.ResetToken(name);
            Assert.Null(await UserClient.ResetPassword("new", token));
            // A token works only once: using it a second time gives InvalidToken.
            Assert.Equal("InvalidToken", (await UserClient.ResetPassword("again", token)).type);
            Assert.True(await UserClient.UserLoginAsync(name, "new"));
            Assert.Equal("UserNotFound", (await UserClient.CreateResetPasswordToken(StandIn.NewUserName())).type);
            // Signs the machine in again, because the login above left Ann signed in.
            await StandIn.SignInMachine();
        }

        [Fact]
        public async Task CustomizationIsCreatedThenReadWithItsLogo()
        {
            await StandIn.SignInMachine();
            byte[] logo = { 1, 2, 3, 4 };
            // The logo travels as Base64 text along with its file extension; the returned ID must
            // not be the empty GUID.
            var id = await UserClient.CreateCustomization(new CreateCustomizationRequest()
            {
                CustomizationInfo = new CustomizationInfo() { Name = "Help Desk", FullMode = true, ColorR = 10, IsColorConfigured = true },
                LogoContent = Convert.ToBase64String(logo),
                LogoExtension = ".png"
            });
            Assert.NotEqual(Guid.Empty, id);
            var info = await UserClient.GetCustomizationInfos(id);
            Assert.Equal("Help Desk", info.Name);
            Assert.Equal(10, info.ColorR);
            // The bytes fetched from the returned logo URL must equal the four bytes sent.
            Assert.Equal(logo, await UserClient.GetCustomizedLogo(info.LogoUrl));
            Assert.Null(await UserClient.GetCustomizationInfos(Guid.NewGuid()));
        }

        [Fact]
        public void UpdateIsNeededOnlyBelowThePublishedVersion()
        {
            string latest = Product.LatestVersionAvailable;
            Assert.Equal(new Version(3, 0, 0, 0), new Version(latest));
            // The shipped version file is rewritten during the test and put back in the finally
            // block.
            string shipped = File.ReadAllText("RemoteSupport-version.txt");
            try
            {
                File.WriteAllText("RemoteSupport-version.txt", "2.9.9.9");
                Assert.True(Product.IsUpdateNeeded());
                File.WriteAllText("RemoteSupport-version.txt", latest);
                Assert.False(Product.IsUpdateNeeded());
                // Started from another folder, the program reads the version file beside it.
                Assert.Equal(latest, Library.WorkingDirectory.InNewAppDomain(Path.GetTempPath(), () => AppDomain.CurrentDomain.SetData("result", Product.CurrentVersion)));
            }
            finally
            {
                File.WriteAllText("RemoteSupport-version.txt", shipped);
            }
        }

        [Fact]
        public void PublicAddressAndNetworkTimeComeFromTheServer()
        {
            Assert.Equal(IPAddress.Loopback, WakeOnLanHelper.GetPublicIPAddress());
            Assert.InRange(NetworkTimeHelper.GetTimeOffsetInMs(), -1000, 1000);
        }
    }
}

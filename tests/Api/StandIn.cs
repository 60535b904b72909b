using System;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Client;
using Xunit;

namespace RemoteSupport.Tests.Api
{
    /// <summary>
    /// Tests of UserClient and NetworkManager share static state and the stand-in server's accounts:
    /// they run one at a time and alone.
    /// </summary>
    [CollectionDefinition("StandIn", DisableParallelization = true)]
    public class StandInCollection { }

    /// <summary>
    /// The tests' own calls to the stand-in server's test-only routes.
    /// </summary>
    public static class StandIn
    {
        private static readonly HttpClient client = new HttpClient();

        public static string NewUserName() => $"user{Guid.NewGuid():N}@example.com";

        public static async Task<string> Call(HttpMethod method, string route)
        {
            var response = await client.SendAsync(new HttpRequestMessage(method, Common.Client.Api.BaseUrl + route));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public static Task GiveSubscription(string userName, int version) =>
            Call(HttpMethod.Post, $"/test/subscription?username={Uri.EscapeDataString(userName)}&version={version}");

        public static Task MoveTrialStartBack(string remoteSupportId, int days) =>
            Call(HttpMethod.Post, $"/test/trial?remotesupportid={remoteSupportId}&daysback={days}");

        public static Task<string> ResetToken(string userName) =>
            Call(HttpMethod.Get, $"/test/resettoken?username={Uri.EscapeDataString(userName)}");

        /// <summary>
        /// Signs this machine in again, so a test starts as the machine user outside administration mode.
        /// </summary>
        public static async Task SignInMachine()
        {
            Assert.True(await UserClient.MachineLoginAsync());
            await UserClient.RefreshUserInfoAsync();
            Assert.False(UserClient.IsAdministrationMode);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Interfaces;
using Common.Client.Messages;
using Common.Client.Models;
using Newtonsoft.Json;
using Xunit;

namespace RemoteSupport.Tests.Relay
{
    /// <summary>
    /// One side of a session: a NetworkManager with test doubles that keep what reaches them. As a
    /// sharer it answers the relay's password checks like the program does.
    /// </summary>
    public sealed class Party : IProcessMessage, IDisplayChatMessage, IDisplayStatusMessage, IDisposable
    {
        public readonly ConcurrentQueue<GenericMessage> Messages = new ConcurrentQueue<GenericMessage>();
        public readonly ConcurrentQueue<string> Chats = new ConcurrentQueue<string>();
        public readonly NetworkManager Network;
        public readonly string DownloadDirectory = Path.Combine(Path.GetTempPath(), "relay-test-" + Guid.NewGuid().ToString("N"));
        private readonly string password;
        // A chat text that the processor fails on, as a panel whose window is gone does.
        public string RefusedText = "refused";
        private static readonly HttpClient client = new HttpClient();

        public Party(ConnectionInfo.ConnectionRole role, string roomId, string name, string password, int userId = 0)
        {
            this.password = password;
            var info = new ConnectionInfo() { Role = role, RelayHostname = "localhost", Port = 5444, RoomId = roomId, Username = name, Password = password, UserId = userId };
            Network = new NetworkManager(info, this, new FileUploadHelper(DownloadDirectory), null, this, this);
            Network.Connect();
        }

        /// <summary>
        /// The ID the API issues to a new computer, asked for as the program asks for its own.
        /// </summary>
        public static async Task<string> NewRoom()
        {
            Assert.True(await UserClient.MachineLoginAsync());
            var response = await client.SendAsync(UserClient.CreateSignedMessage(HttpMethod.Get, $"{Common.Client.Api.BaseUrl}/computer/{Guid.NewGuid():N}"));
            return JsonConvert.DeserializeObject<GetComputerResponse>(await response.Content.ReadAsStringAsync()).RemoteSupportId;
        }

        public void ProcessMessage(GenericMessage message)
        {
            if (message is ChatMessage chat && chat.Text == RefusedText)
            {
                throw new InvalidOperationException("The window for this message is gone");
            }
            if (message is ValidatePasswordMessage check && !check.isValidationAnswer)
            {
                Network.SendMessage(new ValidatePasswordMessage(true, check.ViewerGivenPassword == password, check.UniqueId, check.ViewerGivenPassword));
            }
            Messages.Enqueue(message);
        }

        public void DisplayChatMessage(string username, string text, bool isBold = false) => Chats.Enqueue(username + ": " + text);

        public void DisplayStatusMessage(string text, ArgbColor? color = null) { }

        /// <summary>
        /// The first message of type T that matches, waiting up to 10 seconds for it.
        /// </summary>
        public T WaitFor<T>(Func<T, bool> match = null) where T : GenericMessage
        {
            for (int i = 0; i < 200; i++)
            {
                var found = Messages.OfType<T>().FirstOrDefault(m => match == null || match(m));
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(50);
            }
            throw new Xunit.Sdk.XunitException($"No {typeof(T).Name} arrived");
        }

        /// <summary>
        /// The relay's notice that a user joined, as ChatMessage translates it.
        /// </summary>
        public ChatMessage WaitForJoin(string name) => WaitFor<ChatMessage>(m => m.Username == Lang.Translate("V1", "System")
            && m.Text == Lang.Translate("V1", "USERNAMEHasJoinedTheRoom").Replace("%USERNAME%", name));

        public void WaitForChat(string text, int count = 1)
        {
            for (int i = 0; i < 200 && Chats.Count(c => c.Contains(text)) < count; i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(Chats.Count(c => c.Contains(text)) >= count, "chat missing: " + text);
        }

        public void Dispose()
        {
            Network.Disconnect();
            if (Directory.Exists(DownloadDirectory))
            {
                Directory.Delete(DownloadDirectory, true);
            }
        }
    }
}

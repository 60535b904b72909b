/*
 * Wraps calls to the centralized management REST API in static async methods that share one
 * HttpClient and one request builder, CreateSignedMessage. That builder adds the JSON Accept
 * header, the signature headers and an optional JSON body to each request. The login methods store
 * the signature key and GUID returned by the server in GlobalSettings, where later signed requests
 * pick them up, and then claim the current machine. RefreshUserInfoAsync and
 * GetCurrentComputerAsync fill the shared userInfo and currentComputerInfo fields and signal two
 * ManualResetEvents that other threads block on through the WaitFor methods. Most calls catch and
 * log every exception and return null, false or Guid.Empty instead, and several pick a v2 endpoint
 * while IsAdministrationMode is true.
 */
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Settings;
using CentralizedAPI.Models;
using CentralizedAPI.Requests;
using CentralizedAPI.Reports;
using CentralizedAPI.Responses;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Common.Client
{
    public static class UserClient
    {
        #region Public attributes
        /// <summary>
        /// Set to true only by a successful RefreshUserInfoAsync; nothing in this class sets it
        /// back to false, including LogoutAsync.
        /// </summary>
        public static bool IsLoggedIn { get; private set; } = false;
        /// <summary>
        /// Recomputed after each successful RefreshUserInfoAsync or ChangeUserInfoAsync. It is true
        /// when the subscription version is above 1, so version 2 gives true and version 1 or a
        /// missing subscription gives false. It is also cleared when the machine login inside
        /// RefreshUserInfoAsync fails. While true, register, computer, folder and user info calls
        /// use their v2 endpoints.
        /// </summary>
        public static bool IsAdministrationMode { get; private set; } = false;
        /// <summary>
        /// All four conditions must hold at once; for example a logged-in admin whose subscription
        /// version is 1 has IsAdministrationMode false and so gets false here.
        /// </summary>
        public static bool HasAccessToAdministrationConsole => IsLoggedIn && IsAdministrationMode && userInfo != null && userInfo.IsAdmin;
        #endregion

        #region Private attributes
        private static readonly ILog log = LogManager.GetLogger("UserClient");

        /// <summary>
        /// One client for the whole process, created in the static constructor and reused by every
        /// call; each request carries its own headers through its HttpRequestMessage, so no default
        /// headers are set on the client.
        /// </summary>
        private static readonly HttpClient client;

        /// <summary>
        /// Header names attached by CreateSignedMessage, added only when a signature was actually
        /// produced.
        /// </summary>
        private static readonly string SignatureHeaderName = "X-SIGNATURE";
        private static readonly string SignatureGuidHeaderName = "X-SIGNATURE-GUID";
        private static readonly string TimestampHeaderName = "X-TIMESTAMP";

        /// <summary>
        /// Manual-reset events stay signaled until reset, so once loaded every later wait returns
        /// at once until the next fetch resets it. userInfoLoadedEvent is reset at the start of
        /// RefreshUserInfoAsync and ChangeUserInfoAsync, currentComputerInfoLoadedEvent at the
        /// start of GetCurrentComputerAsync.
        /// </summary>
        private static readonly ManualResetEvent userInfoLoadedEvent = new ManualResetEvent(false);
        private static readonly ManualResetEvent currentComputerInfoLoadedEvent = new ManualResetEvent(false);
        #endregion

        #region Public properties
        /// <summary>
        /// Replaced wholesale by RefreshUserInfoAsync and ChangeUserInfoAsync and null until the
        /// first successful load; a failed call leaves the previous object in place.
        /// </summary>
        public static ClientUserInfoResponse userInfo; // Current user info
        /// <summary>
        /// Replaced only by a successful GetCurrentComputerAsync;
        /// UpdateCurrentComputerAddressesAsync returns a computer response but does not store it
        /// here.
        /// </summary>
        public static GetComputerResponse currentComputerInfo; // Current computer info
        #endregion

        /// <summary>
        /// Runs once before the first use of any member, so the certificate callback is registered
        /// and the client exists before any request is sent.
        /// </summary>
        static UserClient()
        {
            // The callback is added to the process-wide ServicePointManager and accepts a server
            // certificate only when the policy check reported no errors.
            ServicePointManager.ServerCertificateValidationCallback += (requestSender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            client = new HttpClient(new HttpClientHandler());
        }

        #region Public methods
        /// <summary>
        /// Wait for the user info to be retrieved.
        /// </summary>
        /// <param name="timeoutInSeconds">The maximum time to wait in seconds.</param>
        /// <returns>Whether or not the user info has been succesfully retrieved before the timeout expires.</returns>
        public static bool WaitForUserInfo(int timeoutInSeconds)
        {
            // The timeout is converted to milliseconds, so 30 waits up to 30000 ms and 0 only
            // tests the current state without blocking; any negative value gives a count below -1,
            // which WaitOne rejects with ArgumentOutOfRangeException. A successful
            // RefreshUserInfoAsync sets the event, and so does every ChangeUserInfoAsync. A true
            // result can therefore follow a failed ChangeUserInfoAsync while userInfo keeps its
            // old value.
            log.Debug($"Waiting for user info to be retrieved (timeout: {timeoutInSeconds}s)");
            var result = userInfoLoadedEvent.WaitOne(timeoutInSeconds * 1000);
            log.Debug(result ? "User info successfully retrieved" : "Failed to retrieve user info");
            return result;
        }

        /// <summary>
        /// Wait for the current computer info to be retrieved.
        /// </summary>
        /// <param name="timeoutInSeconds">The maximum time to wait in seconds.</param>
        /// <returns>Whether or not the current computer info has been succesfully retrieved before the timeout expires.</returns>
        public static bool WaitForCurrentComputerInfo(int timeoutInSeconds)
        {
            log.Debug($"Waiting for current computer info to be retrieved (timeout: {timeoutInSeconds}s)");
            // Same millisecond arithmetic as WaitForUserInfo; the event is set only when
            // GetCurrentComputerAsync succeeds, so after a failed fetch this waits the full
            // timeout and returns false.
            var result = currentComputerInfoLoadedEvent.WaitOne(timeoutInSeconds * 1000);
            log.Debug(result ? "Current computer info successfully retrieved" : "Failed to retrieve current computer info");
            return result;
        }
        #endregion

        #region Signature creation
        /// <summary>
        /// Builds but does not send the request; callers pass it straight to client.SendAsync. uri
        /// must be absolute, since new Uri throws UriFormatException on a relative string. The same
        /// body string goes both to the signature helper and into the request content.
        /// </summary>
        public static HttpRequestMessage CreateSignedMessage(HttpMethod method, string uri, string serializedBodyContent = null)
        {
            // A failed signature is only logged; the request is still built and sent without the
            // three signature headers, and the server's response decides the outcome.
            if (!SignatureHelper.TryGenerateSignature(method.Method, uri, out var signature, out var timestamp, serializedBodyContent))
            {
                log.Error($"Cannot generate signature");
            }

            var request = new HttpRequestMessage()
            {
                Method = method,
                RequestUri = new Uri(uri),
                Headers = { { HttpRequestHeader.Accept.ToString(), "application/json" } },
            };
            // The GUID is read from GlobalSettings when the message is built, so a login that has
            // just stored a new GUID affects every message built afterwards.
            if (!string.IsNullOrEmpty(signature))
            {
                request.Headers.Add(SignatureGuidHeaderName, GlobalSettings.SignatureGuid.ToString());
                request.Headers.Add(SignatureHeaderName, signature);
                request.Headers.Add(TimestampHeaderName, timestamp);
            }

            // A null or empty body leaves Content unset, so GET and DELETE requests go out without
            // one. StringContent defaults to text/plain, which is why the content type is replaced
            // with application/json.
            if (!string.IsNullOrEmpty(serializedBodyContent))
            {
                request.Content = new StringContent(serializedBodyContent);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            }
            return request;
        }
        #endregion

        #region API calls
        /// <summary>
        /// Signed request for the machine's own key, addressed by GlobalSettings.MachineId. Unlike
        /// most calls it does not catch, so a non-success status throws HttpRequestException up to
        /// MachineLoginAsync.
        /// </summary>
        public static async Task<LoginResponse> GetMachineUserSignatureKeyAsync()
        {
            var uri = $"{Api.BaseUrl}/login/{GlobalSettings.MachineId}";
            var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<LoginResponse>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Posts the credentials as a LoginRequest; a rejected login throws HttpRequestException
        /// here, and UserLoginAsync catches it.
        /// </summary>
        public static async Task<LoginResponse> GetLoginResponseAsync(string username, string password)
        {
            var content = new LoginRequest() { UserName = username, Password = password };

            var uri = $"{Api.BaseUrl}/login";
            var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(content)));
            response.EnsureSuccessStatusCode();

            return JsonConvert.DeserializeObject<LoginResponse>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Stores the returned key and GUID before claiming the computer, because the claim is a
        /// signed request that carries the new GUID. The claim's own result is not checked, so true
        /// only means the login call returned a response. Any exception, including a rejected
        /// login, gives false and leaves the previous key in place.
        /// </summary>
        public static async Task<bool> UserLoginAsync(string username, string password)
        {
            bool isSuccess = false;
            try
            {
                var response = await GetLoginResponseAsync(username, password);
                // An empty body or the JSON literal null deserializes to null, which skips the key
                // update and returns false without an exception.
                if (response != null)
                {
                    GlobalSettings.SignatureKey = response.SignatureKey;
                    GlobalSettings.SignatureGuid = response.SignatureGuid;
                    await ClaimCurrentComputerAsync();
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("An error occurred while logging in", ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// The body is read and deserialized before the status check, so an error response's body
        /// still reaches the caller while the thrown status error is only logged. Null comes back
        /// when the request fails before any response arrives or the body is not valid JSON.
        /// </summary>
        public static async Task<ExceptionResponse> GetUserExistsResponseAsync(string username, string password)
        {
            ExceptionResponse registerResponse = null;
            try
            {
                var content = new LoginRequest() { UserName = username, Password = password };

                var uri = $"{Api.BaseUrl}/userexists";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(content)));

                var resultContent = await response.Content.ReadAsStringAsync();
                registerResponse = JsonConvert.DeserializeObject<ExceptionResponse>(resultContent);

                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                log.Error("An error occurred", ex);
            }
            return registerResponse;
        }

        /// <summary>
        /// Same read-then-check order as GetUserExistsResponseAsync, so error details from the
        /// server reach the caller. A null subscriptionKey is sent as an empty string, and
        /// administration mode switches the route to register/v2.
        /// </summary>
        public static async Task<ExceptionResponse> RegisterAsync(string username, string password, string displayName, string subscriptionKey = null)
        {
            ExceptionResponse registerResponse = null;
            try
            {
                var content = new RegisterRequest() { UserName = username, Password = password, DisplayName = displayName, SubscriptionKey = subscriptionKey ?? string.Empty };

                var uri = $"{Api.BaseUrl}/register";
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/register/v2";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(content)));

                var resultContent = await response.Content.ReadAsStringAsync();
                registerResponse = JsonConvert.DeserializeObject<ExceptionResponse>(resultContent);

                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while registering user", ex);
            }
            return registerResponse;
        }

        /// <summary>
        /// Same sequence as UserLoginAsync, but it authenticates the machine by its id instead of
        /// credentials; RefreshUserInfoAsync calls it after a 401.
        /// </summary>
        public static async Task<bool> MachineLoginAsync()
        {
            bool isSuccess = false;
            try
            {
                var response = await GetMachineUserSignatureKeyAsync();

                if (response != null)
                {
                    GlobalSettings.SignatureKey = response.SignatureKey;
                    GlobalSettings.SignatureGuid = response.SignatureGuid;
                    await ClaimCurrentComputerAsync();
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("An error occurred while logging in", ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Only reports whether the server accepted the logout; IsLoggedIn, userInfo and the stored
        /// signature key and GUID are left as they are.
        /// </summary>
        public static async Task<bool> LogoutAsync()
        {
            bool isSuccess = false;
            try
            {
                var uri = $"{Api.BaseUrl}/logout";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                isSuccess = true;
            }
            catch (Exception ex)
            {
                log.Error("An error occurred while logging out user", ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Called by both login methods right after the new key is stored; failures are logged and
        /// returned as false, never thrown.
        /// </summary>
        public static async Task<bool> ClaimCurrentComputerAsync()
        {
            bool isSuccess = false;
            try
            {
                var uri = $"{Api.BaseUrl}/computer/{GlobalSettings.MachineId}/claim";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                isSuccess = true;
            }
            catch (Exception ex)
            {
                log.Error("An error occurred while claiming current computer", ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// remoteSupportId and the flag go straight into the URL; a bool interpolates as True or
        /// False, giving for example ?isenabled=True.
        /// </summary>
        public static async Task<bool> NotifyUnattendedEnabledAsync(string remoteSupportId, bool isEnabled)
        {
            bool isSuccess = false;
            try
            {
                var queryString = $"{Api.BaseUrl}/computer/{remoteSupportId}/notifyunattendedenabled?isenabled={isEnabled}";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, queryString, null));
                response.EnsureSuccessStatusCode();

                isSuccess = true;
            }
            catch (Exception ex)
            {
                log.Error("An error occurred while notifying unattended computer status", ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns null on any failure, so a missing computer and a network error look the same to
        /// the caller.
        /// </summary>
        public static async Task<GetComputerResponse> GetComputerRelayAsync(string remoteSupportId)
        {
            GetComputerResponse getComputerResponse = null;
            try
            {
                var uri = $"{Api.BaseUrl}/computer/{remoteSupportId}/relay";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                string getComputerResponseContent = await response.Content.ReadAsStringAsync();
                getComputerResponse = JsonConvert.DeserializeObject<GetComputerResponse>(getComputerResponseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred getting computer relay", ex);
            }
            return getComputerResponse;
        }

        public static async Task<GetComputerResponse> GetCurrentComputerAsync()
        {
            GetComputerResponse responseComputer = null;
            try
            {
                // Resetting before the request makes WaitForCurrentComputerInfo block during the
                // fetch. If anything below throws, the event stays reset and currentComputerInfo
                // keeps its old value until a later call succeeds.
                currentComputerInfoLoadedEvent.Reset();
                var uri = $"{Api.BaseUrl}/computer/{GlobalSettings.MachineId}";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                string getComputerResponseContent = await response.Content.ReadAsStringAsync();
                responseComputer = JsonConvert.DeserializeObject<GetComputerResponse>(getComputerResponseContent);
                currentComputerInfo = responseComputer;
                currentComputerInfoLoadedEvent.Set();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while retrieving current computer", ex);
            }
            return responseComputer;
        }

        public static async Task<GetComputerResponse> UpdateCurrentComputerAddressesAsync()
        {
            GetComputerResponse responseComputer = null;
            try
            {
                // Joins the MAC addresses with semicolons, so ["A","B","C"] becomes "A;B;C" and a
                // single address stays as is. Aggregate without a seed throws
                // InvalidOperationException on an empty list, which the catch turns into a null
                // result with nothing sent.
                string macList = WakeOnLanHelper.GetMacAddresses().Aggregate((a, b) => $"{a};{b}");
                // A null address becomes a null IpAddress in the body instead of stopping the
                // update.
                var ipAddress = WakeOnLanHelper.GetPublicIPAddress();

                // IsEnabled is not set here, so the body carries its default value alongside the
                // addresses.
                var wolInfos = new WakeOnLanInfos()
                {
                    IpAddress = ipAddress?.ToString(),
                    MacAddresses = macList
                };
                var body = JsonConvert.SerializeObject(wolInfos);

                var uri = $"{Api.BaseUrl}/computer/{GlobalSettings.MachineId}/wol-info";
                var request = CreateSignedMessage(HttpMethod.Post, uri, body);
                var response = await client.SendAsync(request);
                response.EnsureSuccessStatusCode();

                var getComputerResponseContent = await response.Content.ReadAsStringAsync();
                // The updated computer is returned but not copied into currentComputerInfo, and
                // the computer event is left untouched.
                responseComputer = JsonConvert.DeserializeObject<GetComputerResponse>(getComputerResponseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while retrieving current computer", ex);
            }
            return responseComputer;
        }

        /// <summary>
        /// Posts to the same wol-info endpoint as the address update but fills only IsEnabled,
        /// leaving the address fields at their defaults in the serialized body. Returns true only
        /// after a success status.
        /// </summary>
        public static async Task<bool> UpdateCurrentComputerWolEnabledAsync(bool isWakeOnLanEnabled)
        {
            try
            {
                var wolInfos = new WakeOnLanInfos()
                {
                    IsEnabled = isWakeOnLanEnabled
                };
                var body = JsonConvert.SerializeObject(wolInfos);

                var uri = $"{Api.BaseUrl}/computer/{GlobalSettings.MachineId}/wol-info";
                var request = CreateSignedMessage(HttpMethod.Post, uri, body);
                var response = await client.SendAsync(request);
                response.EnsureSuccessStatusCode();
                return true;
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while retrieving current computer", ex);
                return false;
            }
        }

        /// <summary>
        /// Administration mode selects usercomputers/v2; the result holds computers and folders
        /// together, and null signals any failure.
        /// </summary>
        public static async Task<UserComputersAndFoldersResponse> GetUserComputersAsync()
        {
            UserComputersAndFoldersResponse result = null;
            try
            {
                var uri = $"{Api.BaseUrl}/usercomputers";
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/usercomputers/v2";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                string responseContent = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<UserComputersAndFoldersResponse>(responseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while retrieving computers and folders", ex);
            }
            return result;
        }

        public static async Task<bool> DeleteUserComputerAsync(int userComputerId)
        {
            bool isSuccess = false;
            try
            {
                var uri = $"{Api.BaseUrl}/usercomputer/{userComputerId}";
                // The v2 route puts its segment before the id, giving usercomputer/v2/42 instead
                // of usercomputer/42.
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/usercomputer/v2/{userComputerId}";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Delete, uri, null));
                response.EnsureSuccessStatusCode();

                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                log.Error($"An error occurred while deleting computer", ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// One POST both adds and edits; the object is sent as given and the server's copy is
        /// returned, or null on failure.
        /// </summary>
        public static async Task<UserComputerResponse> AddOrEditUserComputerAsync(UserComputerResponse accountComputerResponse)
        {
            UserComputerResponse result = null;
            try
            {
                var uri = $"{Api.BaseUrl}/usercomputer";
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/usercomputer/v2";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(accountComputerResponse)));
                response.EnsureSuccessStatusCode();

                string responseContent = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<UserComputerResponse>(responseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while adding computer", ex);
            }
            return result;
        }

        /// <summary>
        /// Returns nothing; callers learn the outcome through IsLoggedIn, userInfo or
        /// WaitForUserInfo.
        /// </summary>
        public static async Task RefreshUserInfoAsync()
        {
            try
            {
                // Reset first so waiters block until this call finishes; only the success path at
                // the end sets the event again, so any failure leaves waiters to time out.
                userInfoLoadedEvent.Reset();
                var uri = $"{Api.BaseUrl}/userinfo";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));

                // A 401 on the first call means the machine has no signature key yet. The code
                // logs in as the machine user, which stores a new key and GUID, then repeats the
                // same request once. A second 401 is not retried: like any other error status, it
                // ends in the catch below with the loaded event still reset.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // First execution: machine user not yet logged in to centralized management
                    if (!await MachineLoginAsync())
                    {
                        log.Error($"Cannot log in as a machine user");
                        // Only administration mode is cleared on this path; IsLoggedIn and
                        // userInfo keep their values and the loaded event stays reset.
                        IsAdministrationMode = false;
                        return;
                    }
                    // A new message is built because an HttpRequestMessage that has already been
                    // sent cannot be sent again, and this one carries the GUID stored by the
                    // machine login.
                    response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                }
                response.EnsureSuccessStatusCode();

                string userInfoContent = await response.Content.ReadAsStringAsync();
                userInfo = JsonConvert.DeserializeObject<ClientUserInfoResponse>(userInfoContent);
                // A body of null still marks the user as logged in, leaves administration mode
                // false and sets the event, with userInfo null.
                IsLoggedIn = true;
                IsAdministrationMode = (userInfo != null && userInfo.Subscription != null && userInfo.Subscription.Version > 1);
                userInfoLoadedEvent.Set();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while getting current user info", ex);
            }
        }

        /// <summary>
        /// Posts the edited user info and replaces userInfo with the server's answer. The finally
        /// sets the loaded event on every path, releasing waiters whether the post succeeded or
        /// not. On failure the method returns false and userInfo keeps its previous value unless
        /// deserialization itself failed after the post.
        /// </summary>
        public static async Task<bool> ChangeUserInfoAsync(ClientUserInfoResponse clientUserInfoResponse)
        {
            try
            {
                userInfoLoadedEvent.Reset();
                var uri = $"{Api.BaseUrl}/userinfo";
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/userinfo/v2";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(clientUserInfoResponse)));
                response.EnsureSuccessStatusCode();

                string userInfoContent = await response.Content.ReadAsStringAsync();
                userInfo = JsonConvert.DeserializeObject<ClientUserInfoResponse>(userInfoContent);
                IsAdministrationMode = (userInfo != null && userInfo.Subscription != null && userInfo.Subscription.Version > 1);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while setting current user info", ex);
                return false;
            }
            finally
            {
                userInfoLoadedEvent.Set();
            }
            return true;
        }

        /// <summary>
        /// Only the report name "custom", matched case-sensitively, takes the date range; for every
        /// other name fromDate and toDate are ignored.
        /// </summary>
        public static async Task<SumUpReportResponse> GetSumUpReport(string reportName, DateTime? fromDate = null, DateTime? toDate = null)
        {
            SumUpReportResponse result = null;
            try
            {
                var uri = $"{Api.BaseUrl}/report/{reportName}";
                if ("custom".Equals(reportName))
                {
                    // ParseQueryString on an empty string gives an empty collection whose ToString
                    // URL-encodes its pairs. Both dates produce from=<ticks>&to=<ticks>, and with
                    // neither date the URL gets no '?'.
                    var queryString = HttpUtility.ParseQueryString(string.Empty);
                    // Dates travel as Ticks, counts of 100-nanosecond units since the start of
                    // year 1, taken as-is whatever the DateTimeKind; one day later adds
                    // 864000000000.
                    if (fromDate != null) { queryString.Add("from", fromDate.Value.Ticks.ToString()); }
                    if (toDate != null) { queryString.Add("to", toDate.Value.Ticks.ToString()); }
                    if (queryString.Count > 0) { uri += $"?{queryString}"; }
                }

                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                string responseContent = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<SumUpReportResponse>(responseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while getting sum up report", ex);
            }
            return result;
        }

        /// <summary>
        /// Same date handling as the custom sum-up report but always applied, returning individual
        /// sessions. Null means the request or parsing failed, while an empty JSON array gives an
        /// empty list.
        /// </summary>
        public static async Task<List<DetailedSession>> GetReport(DateTime? fromDate = null, DateTime? toDate = null)
        {
            List<DetailedSession> result = null;
            try
            {
                var uri = $"{Api.BaseUrl}/report";
                var queryString = HttpUtility.ParseQueryString(string.Empty);
                if (fromDate != null) { queryString.Add("from", fromDate.Value.Ticks.ToString()); }
                if (toDate != null) { queryString.Add("to", toDate.Value.Ticks.ToString()); }
                if (queryString.Count > 0) { uri += $"?{queryString}"; }

                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));
                response.EnsureSuccessStatusCode();

                string responseContent = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<List<DetailedSession>>(responseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while getting sum up report", ex);
            }
            return result;
        }

        /// <summary>
        /// Posts to report/{sessionId}; the default empty string is still sent as the comment
        /// value. Returns false only when an exception, including a non-success status, was caught.
        /// </summary>
        public static async Task<bool> ChangeSessionComment(int sessionId, string comment = "")
        {
            try
            {
                var uri = $"{Api.BaseUrl}/report/{sessionId}";
                var body = JsonConvert.SerializeObject(new ChangeSessionCommentRequest() { Comment = comment });

                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, body));
                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while changing session [id: {sessionId}] comment", ex);
                return false;
            }
            return true;
        }

        public static async Task<ExceptionResponse> CreateResetPasswordToken(string username)
        {
            ExceptionResponse exceptionResponse = null;
            try
            {
                // The username is URL-encoded, so "a b&c" is sent as a+b%26c and cannot split the
                // query string.
                var uri = $"{Api.BaseUrl}/resetpassword?username={HttpUtility.UrlEncode(username)}";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Get, uri, null));

                // As in registration, the body is parsed before the status check so server error
                // details are returned even when the status is an error.
                var resultContent = await response.Content.ReadAsStringAsync();
                exceptionResponse = JsonConvert.DeserializeObject<ExceptionResponse>(resultContent);

                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while trying to create a reset password token [for username: {username}]", ex);
            }
            return exceptionResponse;
        }

        /// <summary>
        /// Token and new password travel in the signed POST body; the parsed body is returned for
        /// any response that has one, null when the request or parsing fails.
        /// </summary>
        public static async Task<ExceptionResponse> ResetPassword(string password, string token)
        {
            ExceptionResponse exceptionResponse = null;
            try
            {
                var uri = $"{Api.BaseUrl}/resetpassword";
                var content = new ResetPasswordRequest() { Token = token, Password = password };

                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(content)));

                var resultContent = await response.Content.ReadAsStringAsync();
                exceptionResponse = JsonConvert.DeserializeObject<ExceptionResponse>(resultContent);

                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while trying to reset password using token", ex);
            }
            return exceptionResponse;
        }

        /// <summary>
        /// Uses client.GetAsync directly, so this request has no signature headers and no explicit
        /// Accept header; the GUID is written in its default hyphenated form.
        /// </summary>
        public static async Task<CustomizationInfo> GetCustomizationInfos(Guid customizationId)
        {
            CustomizationInfo result = null;
            try
            {
                var uri = $"{Api.BaseUrl}/customization/{customizationId}";
                var response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<CustomizationInfo>(content);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while getting customization", ex);
            }
            return result;
        }

        public static async Task<byte[]> GetCustomizedLogo(string localUrl)
        {
            byte[] customizedLogoContent = null;
            try
            {
                // localUrl is appended after a slash, so "logo/1.png" gives {BaseUrl}/logo/1.png;
                // the request is unsigned like GetCustomizationInfos.
                var uri = $"{Api.BaseUrl}/{localUrl}";
                var response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                using (var streamToReadFrom = await response.Content.ReadAsStreamAsync())
                {
                    using (var ms = new MemoryStream())
                    {
                        // The whole response is buffered in memory and returned as one array; null
                        // means the download failed.
                        streamToReadFrom.CopyTo(ms);
                        customizedLogoContent = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while getting customization logo content", ex);
            }
            return customizedLogoContent;
        }

        /// <summary>
        /// The response body has to be bare GUID text: Guid.Parse throws FormatException for
        /// anything else, for example a JSON-quoted string. Every failure returns Guid.Empty, which
        /// callers can test for.
        /// </summary>
        public static async Task<Guid> CreateCustomization(CreateCustomizationRequest createCustomizationRequest)
        {
            Guid responseGuid = Guid.Empty;
            try
            {
                var uri = $"{Api.BaseUrl}/customization";
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(createCustomizationRequest)));
                response.EnsureSuccessStatusCode();

                string responseContent = await response.Content.ReadAsStringAsync();
                responseGuid = Guid.Parse(responseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while trying to create customization", ex);
            }
            return responseGuid;
        }

        /// <summary>
        /// One POST both adds and edits, as with computers; the v2 route is used in administration
        /// mode and the server's folder object is returned, or null.
        /// </summary>
        public static async Task<UserComputerFolderResponse> AddOrEditUserComputerFolder(UserComputerFolderResponse userComputerfolderResponse)
        {
            UserComputerFolderResponse result = null;
            try
            {
                var uri = $"{Api.BaseUrl}/usercomputerfolder";
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/usercomputerfolder/v2";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Post, uri, JsonConvert.SerializeObject(userComputerfolderResponse)));
                response.EnsureSuccessStatusCode();

                string responseContent = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<UserComputerFolderResponse>(responseContent);
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while trying to add or edit a folder", ex);
            }
            return result;
        }

        public static async Task<ExceptionResponse> DeleteUserComputerFolder(int userComputerFolderId, bool deleteRecursively = false)
        {
            ExceptionResponse exceptionResponse = null;
            try
            {
                // The flag becomes deleterecursively=True or False in the query, and the v2 route
                // again puts v2 before the id.
                var uri = $"{Api.BaseUrl}/usercomputerfolder/{userComputerFolderId}?deleterecursively={deleteRecursively}";
                if (IsAdministrationMode)
                {
                    uri = $"{Api.BaseUrl}/usercomputerfolder/v2/{userComputerFolderId}?deleterecursively={deleteRecursively}";
                }
                var response = await client.SendAsync(CreateSignedMessage(HttpMethod.Delete, uri, null));

                // As with the other ExceptionResponse calls, the body is parsed before the status
                // check so error details are returned while the status error is only logged.
                var resultContent = await response.Content.ReadAsStringAsync();
                exceptionResponse = JsonConvert.DeserializeObject<ExceptionResponse>(resultContent);

                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while trying to delete {(deleteRecursively ? "RECURSIVELY" : "")} user computer folder [id: {userComputerFolderId}]", ex);
            }
            return exceptionResponse;
        }
        #endregion
    }
}

/*
 * Hosts the administration web console in a WinForms browser control and drives sign-in and
 * sign-out through form-encoded POST navigations. Connect picks one of three paths: a signed
 * login, the trial page, or an error dialog. Login builds an HMAC token from the stored signature
 * key and identifier plus a Unix timestamp. Every completed page load goes through
 * WebBrowser_DocumentCompleted, which acts on the returned path: a denied login logs out, the
 * goodbye page closes the form, and an empty body starts a new login. The first attempt to close
 * the host form is cancelled so that Logout runs first; isLoggedOut then lets a later close go
 * through.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using log4net;

using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Settings;

using Microsoft.Win32;

using Newtonsoft.Json;

namespace RemoteSupport.Controls
{
    public class AdministrationWebBrowser : WebBrowser
    {
        private static readonly ILog log = LogManager.GetLogger("AdministrationWebBrowser");
        /// <summary>
        /// Filled by Connect and read by Login, so Login must not run before Connect has checked
        /// this key and the identifier below.
        /// </summary>
        private string signatureKey;
        private Guid signatureGuid;
        /// <summary>
        /// Once true, FormClosing stops cancelling the close; set by Logout and by DisplayError
        /// when it closes the form.
        /// </summary>
        private bool isLoggedOut;
        /// <summary>
        /// Shows the trial notice on the first load of the trial page only, not on later loads.
        /// </summary>
        private bool isTrialMessageShown;
        public AdministrationWebBrowser()
        {
            AllowNavigation = true;
            AllowWebBrowserDrop = false;
            IsWebBrowserContextMenuEnabled = false;
            ScrollBarsEnabled = false;
            try
            {
                // Per-process setting keyed by the executable's file name; an access-denied
                // failure is ignored so construction still succeeds, while other exceptions
                // propagate.
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_96DPI_PIXEL", Process.GetCurrentProcess().ProcessName + ".exe", 1);
            }
            catch (UnauthorizedAccessException) { }
            try
            {
                // Writes to the machine-wide hive; as above, only an access-denied error is
                // swallowed.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\EscDomains\api.vendor.example", "https", 2);
            }
            catch (UnauthorizedAccessException) { }
        }
        public void Connect()
        {
            // Attached before any navigation below, so the first response already reaches the
            // handler.
            DocumentCompleted += WebBrowser_DocumentCompleted;
            if (UserClient.HasAccessToAdministrationConsole)
            {
                log.Debug("User has access to the administration console");
                signatureKey = GlobalSettings.SignatureKey;
                if (String.IsNullOrEmpty(signatureKey))
                {
                    log.Error("Failed to retrieve signature key.");
                    DisplayError("Failed to find signature key. Please contact support.");
                    return;
                }
                signatureGuid = GlobalSettings.SignatureGuid;
                if (signatureGuid.Equals(Guid.Empty))
                {
                    log.Error("Failed to retrieve signature identifier.");
                    DisplayError("Failed to find signature identifier. Please contact support.");
                    return;
                }
                // FindForm is dereferenced, so the control must already sit on a form; the close
                // hook is added only on the signed-in path.
                FindForm().FormClosing += AdministrationForm_FormClosing;
                Login();
            }
            else if (MainForm.IsTrial)
            {
                log.Debug("User is in trial period");
                Navigate($"{Api.BaseUrl}/administration/trial");
            }
            else
            {
                log.Debug("User is not authorized to navigate to the administration console");
                DisplayError("You are not authorized to navigate to the administration console. Please login and retry.");
            }
        }
        private void Login()
        {
            // Stays empty if the customization file is missing or deserializes to null, and the
            // login URL then has no query string.
            string customizationId = String.Empty;
            string path = Path.Combine("customization", "BlobInfos.json");
            if (File.Exists(path))
            {
                BlobInfos blobInfos = JsonConvert.DeserializeObject<BlobInfos>(File.ReadAllText(path));
                if (blobInfos != null)
                {
                    // Format N writes the 32 hex digits without hyphens.
                    customizationId = $"?customizationId={blobInfos.CustomizationId:N}";
                }
            }
            uint timestamp = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            // The signed string joins method, slash, full login URL, identifier and timestamp with
            // no separators; the customization query is not part of it.
            string token = SignatureHelper.ComputeHmacSha256("POST/" + Api.BaseUrl + "/administration/login" + signatureGuid + timestamp, signatureKey);
            string body = $"token={token}&signatureid={signatureGuid}&timestamp={timestamp}";
            byte[] postData = Encoding.UTF8.GetBytes(body);
            log.Debug($"POST: {Api.BaseUrl}/administration/login{customizationId}");
            // The token is masked so the signature never reaches the log.
            log.Debug($"Body: token=***&signatureid={signatureGuid}&timestamp={timestamp}");
            // Supplying post data makes the browser send a POST, and the empty target name keeps
            // the page in this control.
            Navigate($"{Api.BaseUrl}/administration/login{customizationId}", String.Empty, postData, "Content-Type: application/x-www-form-urlencoded");
        }
        private void Logout()
        {
            uint timestamp = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            log.Debug($"POST: {Api.BaseUrl}/administration/logout");
            log.Debug($"Body: timestamp={timestamp}");
            // The logout request carries only the timestamp, with no token.
            Navigate(Api.BaseUrl + "/administration/logout", String.Empty, Encoding.UTF8.GetBytes("timestamp=" + timestamp), "Content-Type: application/x-www-form-urlencoded");
            // Set when the request is sent rather than when the goodbye page arrives, so the next
            // close attempt is not cancelled.
            isLoggedOut = true;
        }
        private void DisplayError(string message, bool close = true)
        {
            MessageBox.Show($"An error occurred while connecting to the administration console.{Environment.NewLine}{message}", $"{Product.Name} Administration Console", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (close)
            {
                isLoggedOut = true;
                FindForm().Close();
            }
        }
        private void SetBlankDocument()
        {
            log.Debug("GET: about:blank");
            Navigate("about:blank");
            // Replaces the current page with an empty document, clearing the console before the
            // dialog is shown or the form closes.
            Document.OpenNew(false);
            Document.Write("");
            Refresh();
        }
        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            log.Debug($"Response from URL: {Url.AbsolutePath}");
            // && binds tighter than ||, so this matches a login page with an empty body, or the
            // denied page whatever its content.
            if ("/administration/login".Equals(Url.AbsolutePath) && DocumentText.Contains("<BODY></BODY>") || "/administration/denied".Equals(Url.AbsolutePath))
            {
                log.Debug("Authentication was denied. Logout...");
                SetBlankDocument();
                // close is false so the dialog does not set isLoggedOut and close the form before
                // Logout has sent its POST.
                DisplayError("Access denied. You must be an administrator of your subscription to manage permissions.", close: false);
                Logout();
                // Logout has just set isLoggedOut, so FormClosing lets this close through.
                FindForm().Close();
            }
            else if ("/administration/byebye".Equals(Url.AbsolutePath))
            {
                log.Debug("Logout succeeded. Closing...");
                SetBlankDocument();
                FindForm().Close();
            }
            else if ("/administration/trial".Equals(Url.AbsolutePath))
            {
                if (!isTrialMessageShown)
                {
                    MessageBox.Show($"The current screen is a trial screen. {Environment.NewLine}{Environment.NewLine}The Administration Console allows administrators to manage, organize and grant access to folders and computers accross the subscription. {Environment.NewLine}{Environment.NewLine}Any actions you take here will not have any consequences on the actual data. This is solely for testing purposes and to demonstrate the user experience of the Administration Console.", $"{Product.Name} Administration Console - Trial mode", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    isTrialMessageShown = true;
                }
            }
            else if (DocumentText.Contains("<BODY></BODY>"))
            {
                log.Debug("Document body is empty. Login...");
                Login();
            }
        }
        private void AdministrationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!isLoggedOut)
            {
                Logout();
                // Cancels only while a session may be open; the goodbye page or a later close then
                // finishes the shutdown.
                e.Cancel = true;
            }
        }
    }
}

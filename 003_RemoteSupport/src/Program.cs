/*
 * Starts the remote-support client in one of three ways chosen from the command line. Client
 * configuration switches are applied without a window, the unattended service can be restarted, or
 * the interactive client runs. The first two paths end the process with exit code 0 on success and
 * 1 on failure. The interactive path first restores any customization carried by the executable,
 * which rewrites Product and the main color before any form is built. It then offers an update and
 * finally opens the light or full client.
 */
using CentralizedAPI.Responses;
using Common.Client;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Client.Windows.Helpers;
using log4net;
using Newtonsoft.Json;
using RemoteSupport.Helpers;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RemoteSupport
{
    internal static class Program
    {
        private static readonly ILog log = LogManager.GetLogger("Program");

        /// <summary>
        /// Client configuration switches and the service update are applied without a window, then
        /// the program exits; otherwise it checks for an update and opens the full or light client.
        /// </summary>
        [STAThread]
        internal static int Main(string[] args)
        {
            // Both calls come before the first window is created, because WinForms rejects the
            // text rendering default once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CommandLineArguments arguments = new CommandLineArguments(args);

            if (arguments.IsClientConfiguration)
            {
                // The result becomes the process exit code, so a script can test it: 0 when every
                // requested step succeeded, otherwise 1.
                return ApplyClientConfiguration(arguments) ? 0 : 1;
            }

            if (arguments.IsUpdateUnattendedService)
            {
                // The service is restarted so that it runs the installed version; a disabled
                // unattended access leaves it stopped.
                bool restarted = ServiceHelper.StopSystemService();
                // The flag is read only after the stop, so a disabled unattended access returns
                // the stop's result.
                if (GlobalSettings.Unattended.Enable)
                    restarted = ServiceHelper.StartSystemService();
                return restarted ? 0 : 1;
            }

            // Customization runs before the update prompt, so that prompt already shows the
            // customized Product.Name.
            CustomizationInfo customization = ApplyCustomization(Application.ExecutablePath);

            if (GlobalSettings.AutoUpdate && !arguments.UpdateChecked && Product.IsUpdateNeeded())
            {
                // The translated text carries a %PRODUCT% placeholder that is filled with the
                // current product name.
                if (MessageBox.Show(Lang.Translate("V3", "UpdateAvailable").Replace("%PRODUCT%", Product.Name), Product.Name,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // Accepting opens the download page and exits without running the client;
                    // answering No falls through to the installed client.
                    CustomizationControl.OpenLink(Product.DownloadUrl);
                    return 0;
                }
            }

            // The plain program, whose customization is null, opens the full MainForm unless light
            // mode is forced; a customized one follows its FullMode flag.
            bool lightMode = arguments.ForceLiteMode || (customization != null && !customization.FullMode);
            // Application.Run blocks until the chosen form closes, and the interactive path then
            // always returns 0.
            Application.Run(lightMode ? (Form)new LightClientForm() : new MainForm(arguments, false));
            return 0;
        }

        /// <summary>
        /// A customized client (an exe carrying a payload) restores its customization folder and
        /// takes its branding from the API; null for the plain program or when the API cannot tell.
        /// </summary>
        internal static CustomizationInfo ApplyCustomization(string exePath)
        {
            try
            {
                // A false result means no payload, so the API is not asked and the caller treats
                // the program as plain.
                if (!ExeCustomPayload.Restore(exePath))
                    return null;
                // The restored blob info file supplies the customization ID that the API lookup
                // needs.
                BlobInfos blobInfos = JsonConvert.DeserializeObject<BlobInfos>(File.ReadAllText(ExeCustomPayload.BlobInfosFilePath));
                // Result blocks until the request ends; a failing request surfaces as an
                // exception, which the catch below logs and turns into null.
                CustomizationInfo info = Task.Run(() => UserClient.GetCustomizationInfos(blobInfos.CustomizationId)).Result;
                if (info == null)
                    return null;

                // Empty fields keep the built-in name, link and logo, but Subtitle is always
                // replaced: a null subtitle becomes an empty string, which SharerControl then
                // treats as absent.
                if (!string.IsNullOrEmpty(info.Name))
                    Product.Name = info.Name;
                Product.Subtitle = info.Subtitle ?? string.Empty;
                if (!string.IsNullOrEmpty(info.BuyNowLink))
                    Product.UrlBuyNow = info.BuyNowLink;
                if (!string.IsNullOrEmpty(info.LogoUrl))
                {
                    byte[] logo = Task.Run(() => UserClient.GetCustomizedLogo(info.LogoUrl)).Result;
                    if (logo != null)
                        Product.Logo = new Bitmap(new MemoryStream(logo));
                }
                // Alpha 255 makes the color opaque, and only the three channels come from the API.
                if (info.IsColorConfigured)
                    ArgbColor.MainColor = new ArgbColor(255, (byte)info.ColorR, (byte)info.ColorG, (byte)info.ColorB);
                return info;
            }
            catch (Exception e)
            {
                // Any failure yields null, from reading the payload, the network calls or decoding
                // the logo, so the client still starts with the default look.
                log.Error("Cannot apply the customization of " + exePath, e);
                return null;
            }
        }

        /// <summary>
        /// Each step adds to one success flag with &amp;=, so a failed step does not stop the later
        /// ones. Only an unreachable server ends the run at once. Example: a valid password with a
        /// refused Wake-on-LAN update still enables unattended access, but the run returns false
        /// and the exit code is 1.
        /// </summary>
        private static bool ApplyClientConfiguration(CommandLineArguments arguments)
        {
            bool success = true;

            // The password is stored before enabling, so one call can both set it and enable;
            // without the switch, a password already stored is used.
            if (!string.IsNullOrEmpty(arguments.UnattendedPassword))
                GlobalSettings.Unattended.Password = arguments.UnattendedPassword;

            if (arguments.EnableUnattended)
            {
                if (string.IsNullOrEmpty(GlobalSettings.Unattended.Password))
                {
                    log.Error("Unattended access needs a password (/unattended-password)");
                    // A missing password only marks failure; the server steps below still run.
                    success = false;
                }
                else
                {
                    success &= UnattendedServiceHelper.Enable();
                }
            }

            // The server calls below are signed by the machine user, which this call signs in.
            UserClient.RefreshUserInfoAsync().Wait();
            GetComputerResponse computer = UserClient.GetCurrentComputerAsync().Result;
            // A null record and one without an ID both end the run here, after any local
            // unattended enable has already been done.
            if (computer == null || string.IsNullOrEmpty(computer.RemoteSupportId))
            {
                log.Error("Cannot reach the server to register the configuration of this computer");
                return false;
            }

            if (arguments.EnableUnattended)
                success &= UserClient.NotifyUnattendedEnabledAsync(computer.RemoteSupportId, UnattendedServiceHelper.IsEnabled).Result;

            if (arguments.EnableWakeOnLan.HasValue)
            {
                bool wakeOnLan = arguments.EnableWakeOnLan.Value;
                // Waking this computer needs its network addresses on the server.
                if (wakeOnLan)
                    UserClient.UpdateCurrentComputerAddressesAsync().Wait();
                // The local setting changes only after the server accepts the new value, so both
                // stay equal.
                if (UserClient.UpdateCurrentComputerWolEnabledAsync(wakeOnLan).Result)
                    GlobalSettings.Unattended.IsWakeOnLanEnabled = wakeOnLan;
                else
                    success = false;
            }

            if (!string.IsNullOrEmpty(arguments.ComputerName) || !string.IsNullOrEmpty(arguments.FolderName) || !string.IsNullOrEmpty(arguments.OwnerEmail))
            {
                // The record is sent when any one of the three fields is given; a missing name
                // defaults to the machine name, and the two flags come from the current local
                // state.
                var userComputer = new UserComputerResponse()
                {
                    RemoteSupportId = computer.RemoteSupportId,
                    Name = string.IsNullOrEmpty(arguments.ComputerName) ? Environment.MachineName : arguments.ComputerName,
                    FolderName = arguments.FolderName,
                    OwnerEmail = arguments.OwnerEmail,
                    IsUnattendedEnabled = UnattendedServiceHelper.IsEnabled,
                    IsWakeOnLanEnabled = GlobalSettings.Unattended.IsWakeOnLanEnabled
                };
                success &= UserClient.AddOrEditUserComputerAsync(userComputer).Result != null;
            }

            return success;
        }
    }
}

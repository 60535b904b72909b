using log4net;
using System;
using System.Diagnostics;

namespace Common.Client.Models
{
    public class CommandLineArguments
    {
        private static readonly ILog log = LogManager.GetLogger("CommandLineArguments");

        public bool IsUpdate = false;
        public bool IsUpdateUnattendedService = false;
        /// <summary>
        /// Stays null unless an argument starts with the link prefix. After TryParse has been
        /// tried, it holds at least a default-valued instance, because TryParse assigns a new one
        /// before it parses.
        /// </summary>
        public ConnectionInfo Info;

        public String IdToConnectTo = String.Empty;
        public String PasswordToUseToConnectTo = String.Empty;

        /// <summary>
        /// Set by /enable-unattended, by the two wake-on-LAN switches and by the four value
        /// switches that found a value. /id, /password and the mode switches leave it false.
        /// </summary>
        public bool IsClientConfiguration { get; private set; } = false;
        public bool ForceLiteMode = false;
        public String UnattendedPassword = String.Empty;
        public bool EnableUnattended = false;
        /// <summary>
        /// Null means neither wake-on-LAN switch was given. Otherwise it holds the choice of the
        /// last such switch seen.
        /// </summary>
        public bool? EnableWakeOnLan = null;
        public String ComputerName = String.Empty;
        public String FolderName = String.Empty;
        public String OwnerEmail = String.Empty;
        public bool UpdateChecked = false;

        public CommandLineArguments(String[] args)
        {
            // Parsing runs in the constructor, so the ApplicationException for a link with the
            // wrong role reaches whoever creates the object.
            ParseArguments(args);
        }

        private void ParseArguments(String[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // Lowercasing serves only switch and prefix matching. Values read from args[i + 1]
                // keep their original case.
                string currentArg = args[i].ToLowerInvariant();
                if (string.IsNullOrEmpty(currentArg))
                    continue;

                // TryParse reads the link from args[0] and the user name from args[1], not from
                // position i. If a switch occupies args[0], TryParse returns false and this
                // argument falls through to the default case.
                if (currentArg.StartsWith(ConnectionInfo.Protocol + "://") && ConnectionInfo.TryParse(args, out Info))
                {
                    // Only unattended-sharer links are accepted. Any other role, including
                    // Undefined from an unknown role word, aborts parsing.
                    if (!ConnectionInfo.ConnectionRole.UnattendedSharer.Equals(Info.Role))
                    {
                        throw new ApplicationException("Arguments used are invalid: " + args[i]);
                    }
                    continue;
                }

                switch (currentArg)
                {
                    case "/enable-unattended":
                        EnableUnattended = true;
                        IsClientConfiguration = true;
                        break;
                    case "/enable-wakeonlan":
                        EnableWakeOnLan = true;
                        IsClientConfiguration = true;
                        break;
                    case "/disable-wakeonlan":
                        EnableWakeOnLan = false;
                        IsClientConfiguration = true;
                        break;
                    case "/unattended-password":
                        // A value switch takes the next argument only when it exists and is
                        // non-empty, and ++i keeps that value from being reparsed as a switch.
                        // Example: "/computer-name", "PC1" sets ComputerName to PC1, while a
                        // trailing "/computer-name" is silently ignored.
                        if (args.Length > i + 1)
                        {
                            string unattendedpassword = args[i + 1];

                            if (unattendedpassword != null && !String.IsNullOrEmpty(unattendedpassword))
                            {
                                UnattendedPassword = unattendedpassword;
                                ++i;
                                IsClientConfiguration = true;
                            }
                        }
                        break;
                    case "/computer-name":
                        if (args.Length > i + 1)
                        {
                            string computerName = args[i + 1];

                            if (computerName != null && !String.IsNullOrEmpty(computerName))
                            {
                                ComputerName = computerName;
                                ++i;
                                IsClientConfiguration = true;
                            }
                        }
                        break;
                    case "/owner-email":
                        if (args.Length > i + 1)
                        {
                            string ownerMail = args[i + 1];

                            if (ownerMail != null && !String.IsNullOrEmpty(ownerMail))
                            {
                                OwnerEmail = ownerMail;
                                ++i;
                                IsClientConfiguration = true;
                            }
                        }
                        break;
                    case "/folder-name":
                        if (args.Length > i + 1)
                        {
                            string computerFolder = args[i + 1];

                            if (computerFolder != null && !String.IsNullOrEmpty(computerFolder))
                            {
                                FolderName = computerFolder;
                                ++i;
                                IsClientConfiguration = true;
                            }
                        }
                        break;
                    case "/update":
                        IsUpdate = true;
                        break;
                    case "/lite":
                        ForceLiteMode = true;
                        break;
                    case "/support":
                        // Sets a process-wide static flag on Product, not a field of this object.
                        Product.isMelvoVoSupport = true;
                        break;
                    case "/update-unattended-service":
                        IsUpdateUnattendedService = true;
                        break;
                    case "/id":
                        if (args.Length > i + 1)
                        {
                            string id = args[i + 1];

                            if (id != null && !String.IsNullOrEmpty(id))
                            {
                                IdToConnectTo = id;
                                ++i;
                            }
                        }
                        break;
                    case "/password":
                        if (args.Length > i + 1)
                        {
                            string password = args[i + 1];

                            if (password != null && !String.IsNullOrEmpty(password))
                            {
                                PasswordToUseToConnectTo = password;
                                ++i;
                            }
                        }
                        break;
                    case "/update-checked":
                        UpdateChecked = true;
                        break;
                    default:
                        // Unknown arguments, including a link that failed to parse, are logged in
                        // lowercase and parsing continues.
                        log.Debug("Invalid argument: " + currentArg);
                        break;
                }
            }
        }
    }
}

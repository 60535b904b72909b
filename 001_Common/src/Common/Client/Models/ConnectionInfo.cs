using log4net;
using System;
using System.Diagnostics;

namespace Common.Client.Models
{
    public class ConnectionInfo
    {
        /// <summary>
        /// GetRole never produces Unattended. Undefined marks an unset or unknown role.
        /// </summary>
        public enum ConnectionRole : byte
        {
            Viewer = 0,
            Sharer = 1,
            Unattended = 2,
            UnattendedSharer = 3,
            CommandSender = 4,
            Undefined = 0xFF
        }

        internal const string Protocol = "remotesupport";

        private static readonly ILog log = LogManager.GetLogger("ConnectionInfo");
        /// <summary>
        /// Read once when the type initializes, so every instance reports the same machine name.
        /// </summary>
        private static readonly string computerName = Environment.MachineName;

        private ConnectionRole role;
        private String relayHostname;
        private String roomId;
        private String username;
        private int port;
        private int userId;
        private String websessionId;
        private String password;

        /// <summary>
        /// An exact, case-sensitive match on the role word. Anything else, such as "View", gives
        /// Undefined rather than an error.
        /// </summary>
        public static ConnectionRole GetRole(string roleArgument)
        {
            ConnectionRole role = ConnectionRole.Undefined;
            switch (roleArgument)
            {
                case "share":
                    role = ConnectionRole.Sharer;
                    break;
                case "view":
                    role = ConnectionRole.Viewer;
                    break;
                case "share-unattended":
                    role = ConnectionRole.UnattendedSharer;
                    break;
                case "send-command":
                    role = ConnectionRole.CommandSender;
                    break;
            }

            return role;
        }

        public static bool IsSharerRole(ConnectionRole role)
        {
            // Only Sharer and UnattendedSharer count. Unattended itself is not a sharer role here.
            return ConnectionRole.Sharer.Equals(role) || ConnectionRole.UnattendedSharer.Equals(role);
        }

        public ConnectionRole Role
        {
            get { return role; }
            set {
                role = value;
                log.Debug("Role: " + Enum.GetName(typeof(ConnectionRole), value));
            }
        }

        public String RelayHostname
        {
            get { return relayHostname; }
            set {
                if(String.IsNullOrEmpty(value))
                    throw new ArgumentException("Relay hostname is null or empty");
                relayHostname = value;
                log.Debug("Relay Hostname: " + value);
            }
        }

        public String RoomId
        {
            get { return roomId; }
            set {
                if(String.IsNullOrEmpty(value))
                    throw new ArgumentException("room id is null or empty");
                roomId = value;
                log.Debug("Room ID: " + value);
            }
        }

        public String Username
        {
            get { return username; }
            set {
                // In TryParse, an empty second argument therefore throws here, and the catch block
                // turns it into a false result instead of keeping the default user name.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("username is null or empty");
                username = value;
                log.Debug("Username: " + value);
            }
        }

        public String Password
        {
            get { return password; }
            set {
                // Null is stored as an empty string, so after any set the getter returns a
                // non-null string. Unlike the other setters, this one does not log its value.
                password = value ?? String.Empty;
            }
        }

        public String ComputerName
        {
            get { return computerName; }
        }

        public int Port
        {
            get { return port; }
            set {
                port = value;
                log.Debug("Port: " + value);
            }
        }

        public int UserId
        {
            get { return userId; }
            set {
                userId = value;
                log.Debug("User ID: " + value);
            }
        }

        public String WebSessionId
        {
            get { return websessionId; }
            set
            {
                websessionId = value;
                log.Debug("Session ID: " + value);
            }
        }

        /// <summary>
        /// These are the values that remain when TryParse cannot fill a part: Undefined role,
        /// localhost, port 443, an empty room and the current OS user name.
        /// </summary>
        public ConnectionInfo() {
            role = ConnectionRole.Undefined;
            relayHostname = "localhost";
            roomId = "";
            port = 443;
            username = Environment.UserName;
        }

        /// <summary>
        /// Attempts to parse an array of arguments to create a <see cref="ConnectionInfo"/> instance.
        /// </summary>
        /// <param name="args">The array of string arguments to parse.</param>
        /// <param name="info">When this method returns, contains the parsed <see cref="ConnectionInfo"/> if parsing was successful; otherwise, a new <see cref="ConnectionInfo"/> instance with default values.</param>
        /// <returns><c>true</c> if parsing was successful; otherwise, <c>false</c>.</returns>
        public static bool TryParse(string[] args, out ConnectionInfo info)
        {
            // Assigned before any check, so the out value is a usable default instance even when
            // parsing fails.
            info = new ConnectionInfo();
            try
            {
                // Only the count: the switches after the link may carry passwords. The link itself
                // is logged below.
                log.Debug("Number of arguments provided: " + args.Length);
                if (args.Length == 0)
                {
                    log.Debug("No program argument provided.");
                    return false;
                }

                // A first argument starting with "/" is a switch, not a link, so the array is left
                // for the caller's switch handling.
                if (args.Length != 0 && args[0].StartsWith("/"))
                {
                    log.Debug("Special argument detected - do not parse");
                    return false;
                }

                if (args.Length > 1)
                {
                    info.Username = args[1];
                }

                log.Debug("Received parameters: " + args[0]);
                string[] parameters = args[0].Substring((Protocol + "://").Length).Split('/');
                if (parameters.Length != 3 && parameters.Length != 5)
                {
                    log.Debug("Provided parameters length is unexpected: " + parameters.Length);
                    return false;
                }

                if (string.IsNullOrEmpty(parameters[0]))
                {
                    log.Debug("Provided relay URL is null or empty");
                    return false;
                }

                if (string.IsNullOrEmpty(parameters[1]))
                {
                    log.Debug("Provided connection type is null or empty");
                    return false;
                }

                if (String.IsNullOrEmpty(parameters[2]))
                {
                    log.Debug("Provided room ID is null or empty");
                    return false;
                }


                // The port is used only when the host part splits into exactly two pieces and the
                // second is numeric. "h:8443" gives host h and port 8443, while "h:abc" keeps the
                // whole text as the host with port 443.
                string[] hostStrings = parameters[0].Split(':');
                if (hostStrings.Length.Equals(2) && Int32.TryParse(hostStrings[1], out int parsedPort))
                {
                    info.relayHostname = hostStrings[0];
                    info.port = parsedPort;
                }
                else
                {
                    info.relayHostname = parameters[0];
                }

                // Both optional ids are skipped silently when malformed. The session id is kept as
                // its original text, and only when it parses as a Guid.
                if (parameters.Length > 3 && !string.IsNullOrEmpty(parameters[3]) && Int32.TryParse(parameters[3], out int parsedUserId))
                {
                    info.userId = parsedUserId;
                }

                if (parameters.Length > 4 && !string.IsNullOrEmpty(parameters[4]) && Guid.TryParse(parameters[4], out Guid _))
                {
                    info.websessionId = parameters[4];
                }

                // An unknown role word yields Undefined and parsing still succeeds, so the caller
                // has to judge the role.
                info.role = GetRole(parameters[1]);

                if (ConnectionRole.UnattendedSharer.Equals(info.role))
                {
                    // Replaces any user name taken from args[1]. Example: machine PC1 in session 2
                    // becomes "PC1#2".
                    info.Username = String.Format("{0}#{1}", computerName, Process.GetCurrentProcess().SessionId);
                }

                info.roomId = parameters[2];

                log.Debug("Parsed Relay Hostname: " + info.relayHostname);
                log.Debug("Parsed SessionId: " + info.websessionId);
                log.Debug("Parsed Role: " + Enum.GetName(typeof(ConnectionRole), info.role));
                log.Debug("Parsed Room ID: " + info.roomId);

                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged and reported as false. info then holds whatever was
                // filled in before the failure.
                log.Error("An error occurred while parsing parameters", e);
            }
            return false;
        }
    }
}

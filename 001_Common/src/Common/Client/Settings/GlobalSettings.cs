/*
 * Keeps process-wide settings in settings/global.ini, relative to the working directory, read and
 * written as UTF-16 text under a file lock. Reload builds the in-memory data from defaults plus
 * the file. Each typed property reads from that data, and each setter changes one key and then
 * rewrites the whole file through Save. The Unattended password is encrypted with MachineId, so
 * MachineId must exist before that password is read or written.
 */
using Common.Client.Helpers;
using Common.Client.Messages;
using Common.Client.Models;
using IniParser;
using IniParser.Exceptions;
using IniParser.Model;
using log4net;
using System;
using System.IO;
using System.Text;
using static Common.Client.Messages.VideoQualityMessage;

namespace Common.Client.Settings
{
    public static class GlobalSettings
    {
        private static readonly ILog log = LogManager.GetLogger("GlobalSettings");

        /// <summary>
        /// FilePath is computed once from the starting value, so changing DirectoryPath later does
        /// not move the file.
        /// </summary>
        public static string DirectoryPath = "settings";
        public static string FilePath = Path.Combine(DirectoryPath, "global.ini");

        /// <summary>
        /// Replaced as a whole by Reload. Every getter and setter works on this one object, and
        /// Save writes all of it.
        /// </summary>
        private static IniData Data;
        /// <summary>
        /// Created by Reload and reused by Save, so Save depends on Reload having run first.
        /// </summary>
        private static FileIniDataParser parser;

        /// <summary>
        /// Runs once on first use. The file is read first so an existing MachineId survives, and
        /// only a missing or empty one in a file that could be read is replaced by a new
        /// 64-character value that is saved at once.
        /// </summary>
        static GlobalSettings()
        {
            bool isLoaded = GlobalSettings.Reload();

            // MachineId is the key input for the unattended password, so changing it later leaves
            // any stored password unreadable; a file that could not be read is not written over.
            if (isLoaded && String.IsNullOrEmpty(MachineId))
                MachineId = Password.Generate(64);
        }

        /// <summary>
        /// Rebuilds the settings as defaults overlaid by the file under a file lock, so keys
        /// missing from the file keep their default values. Any failure is logged and swallowed,
        /// and Data may then be left at defaults or unchanged; false tells such a failure.
        /// </summary>
        public static bool Reload()
        {
            try
            {
                ConcurrencyHelper.ExecuteWithFileLocked(FilePath, () => {
                    try
                    {
                        // Creating the folder here lets later Save calls write the file even on a
                        // first run with no settings directory.
                        if (!Directory.Exists(DirectoryPath))
                            Directory.CreateDirectory(DirectoryPath);

                        Data = GetDefaultData();
                        parser = new FileIniDataParser();

                        if (File.Exists(FilePath))
                        {
                            try
                            {
                                IniData fileData = parser.ReadFile(FilePath, Encoding.Unicode);
                                Data.Merge(fileData);
                            }
                            catch (ParsingException e)
                            {
                                log.Error("An error occurred while parsing configuration file: " + FilePath, e);
                                // Rethrown so the failure reaches the outer catch and Reload
                                // reports false, with Data left at defaults alone.
                                throw;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error("An error occurred while parsing configuration file: " + FilePath, e);
                        throw;
                    }
                });
                return true;
            }
            catch (Exception e)
            {
                log.Error("An error occurred while reloading global settings", e);
                return false;
            }
        }

        private static IniData GetDefaultData()
        {
            IniData data = new IniData();

            // Defaults for the keys the properties expect, except ExpandedMenu and "Recorded
            // sessions", which fall back through GetValue's empty result. VideoQuality needs its
            // default here because its getter reads Data directly.
            data.Sections.AddSection("Global");
            data["Global"].AddKey("Lang", "");
            data["Global"].AddKey("VideoQuality", Enum.GetName(typeof(VideoQualityMessage.VideoQuality), VideoQualityMessage.VideoQuality.Automatic));
            data["Global"].AddKey("AutoUpdate", "yes");
            data["Global"].AddKey("MachineId", "");
            data["Global"].AddKey("SignatureGuid", "");
            data["Global"].AddKey("SignatureKey", "");
            data["Global"].AddKey("LastConnections", "");
            data["Global"].AddKey("LastViewerLocationXRatio", "");
            data["Global"].AddKey("LastViewerLocationYRatio", "");
            data["Global"].AddKey("LastViewerWidthRatio", "");
            data["Global"].AddKey("LastViewerHeightRatio", "");

            data.Sections.AddSection("Unattended");
            data["Unattended"].AddKey("Enable", "no");
            data["Unattended"].AddKey("Password", "");
            data["Unattended"].AddKey("StopService", "yes");
            data["Unattended"].AddKey("Is Wakeonlan Enabled", "no");

            return data;
        }

        /// <summary>
        /// Writes the whole in-memory data. Errors inside or around the lock are logged and
        /// swallowed, so a failed write leaves the new value in memory only, until the next Reload.
        /// </summary>
        private static void Save()
        {
            try
            {
                ConcurrencyHelper.ExecuteWithFileLocked(FilePath, () =>
                {
                    try
                    {
                        parser.WriteFile(FilePath, Data, Encoding.Unicode);
                    }
                    catch (Exception e)
                    {
                        log.Error("An error occurred while saving global.ini file", e);
                    }
                });
            }
            catch (Exception e)
            {
                log.Error("An error occurred while saving global settings", e);
            }
        }

        /// <summary>
        /// Returns an empty string when the section or key is absent. The typed getters map that to
        /// false, -1, Guid.Empty or a computed default.
        /// </summary>
        private static String GetValue(String section, String keyName)
        {
            String value = String.Empty;

            if (Data.Sections.ContainsSection(section) && Data[section].ContainsKey(keyName))
            {
                value = Data[section][keyName];
            }
            return value;
        }

        private static void SetValue(String section, String keyName, String value)
        {
            Data[section][keyName] = value;
            Save();
        }

        public static String MachineId
        {
            get { return GetValue("Global", "MachineId"); }
            set
            {
                Data["Global"]["MachineId"] = value;
                Save();
            }
        }

        public static String SignatureKey
        {
            get { return GetValue("Global", "SignatureKey"); }
            set
            {
                Data["Global"]["SignatureKey"] = value;
                Save();
            }
        }

        public static Guid SignatureGuid
        {
            get {
                Guid signatureGuid;
                // A missing or malformed value reads as Guid.Empty. The setter stores the standard
                // hyphenated text form.
                if (System.Guid.TryParse(GetValue("Global", "SignatureGuid"), out signatureGuid))
                {
                    return signatureGuid;
                }
                return Guid.Empty;
            }
            set {
                Data["Global"]["SignatureGuid"] = value.ToString();
                Save();
            }
        }

        public static String Lang
        {
            get { return GetValue("Global", "Lang"); }
            set
            {
                Data["Global"]["Lang"] = value;
                Save();
            }
        }

        public static Boolean AutoUpdate
        {
            // Only the exact lowercase text "yes" counts as true, so "Yes", "true" or an empty
            // value read as false. The setter writes only "yes" or "no".
            get { return "yes".Equals(GetValue("Global", "AutoUpdate")); }
            set
            {
                Data["Global"]["AutoUpdate"] = value ? "yes" : "no";
                Save();
            }
        }

        /// <summary>
        /// The float is parsed and written with the current culture, so it round-trips only while
        /// the culture stays the same. An empty or unreadable value gives -1 instead of an
        /// exception.
        /// </summary>
        public static float LastViewerWidthRatio
        {
            get
            {
                String value = GetValue("Global", "LastViewerWidthRatio");
                try
                {
                    return float.Parse(value);
                }
                catch
                {
                }
                return -1f;
            }
            set
            {
                Data["Global"]["LastViewerWidthRatio"] = value.ToString();
                Save();
            }
        }

        /// <summary>
        /// Follows the same rule as LastViewerWidthRatio: -1 when the value is empty or unparsable.
        /// </summary>
        public static float LastViewerHeightRatio
        {
            get
            {
                String value = GetValue("Global", "LastViewerHeightRatio");
                try
                {
                    return float.Parse(value);
                }
                catch
                {
                }
                return -1f;
            }
            set
            {
                Data["Global"]["LastViewerHeightRatio"] = value.ToString();
                Save();
            }
        }

        /// <summary>
        /// Follows the same rule as LastViewerWidthRatio: -1 when the value is empty or unparsable.
        /// </summary>
        public static float LastViewerLocationXRatio
        {
            get
            {
                String value = GetValue("Global", "LastViewerLocationXRatio");
                try
                {
                    return float.Parse(value);
                }
                catch
                {
                }
                return -1f;
            }
            set
            {
                Data["Global"]["LastViewerLocationXRatio"] = value.ToString();
                Save();
            }
        }

        /// <summary>
        /// Follows the same rule as LastViewerWidthRatio: -1 when the value is empty or unparsable.
        /// </summary>
        public static float LastViewerLocationYRatio
        {
            get
            {
                String value = GetValue("Global", "LastViewerLocationYRatio");
                try
                {
                    return float.Parse(value);
                }
                catch
                {
                }
                return -1f;
            }
            set
            {
                Data["Global"]["LastViewerLocationYRatio"] = value.ToString();
                Save();
            }
        }

        public static Boolean ExpandedMenu
        {
            // No default key exists for ExpandedMenu, so it reads false until it is first set.
            get { return "yes".Equals(GetValue("Global", "ExpandedMenu")); }
            set
            {
                Data["Global"]["ExpandedMenu"] = value ? "yes" : "no";
                Save();
            }
        }

        public static VideoQualityMessage.VideoQuality VideoQuality
        {
            // Reads Data directly rather than through GetValue. Enum.Parse matches
            // case-sensitively and throws on a name the enum does not define.
            get { return (VideoQualityMessage.VideoQuality)Enum.Parse(typeof(VideoQualityMessage.VideoQuality), Data["Global"]["VideoQuality"]); }
            set
            {
                Data["Global"]["VideoQuality"] = Enum.GetName(typeof(VideoQualityMessage.VideoQuality), value);
                Save();
            }
        }

        public static string LastConnections
        {
            get { return GetValue("Global", "LastConnections"); }
            set
            {
                Data["Global"]["LastConnections"] = value;
                Save();
            }
        }

        public static string RecordingDirectory
        {
            get {
                string logsDirectory = GetValue("Global", "Recorded sessions");
                // With no stored path, recordings go to a "Remote Support" folder on the user's
                // desktop. That default is computed on each read and never written back.
                return string.IsNullOrEmpty(logsDirectory) == false ? logsDirectory : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "Remote Support");
            }
            set
            {
                Data["Global"]["Recorded sessions"] = value;
                Save();
            }
        }

        public static class Unattended
        {
            public static Boolean Enable
            {
                get { return "yes".Equals(GetValue("Unattended", "Enable")); }
                set { 
                    Data["Unattended"]["Enable"] = value ? "yes" : "no";
                    Save();
                }
            }

            public static Boolean IsWakeOnLanEnabled
            {
                get { return "yes".Equals(GetValue("Unattended", "Is Wakeonlan Enabled")); }
                set
                {
                    Data["Unattended"]["Is Wakeonlan Enabled"] = value ? "yes" : "no";
                    Save();
                }
            }

            public static Boolean StopService
            {
                get { return "yes".Equals(GetValue("Unattended", "StopService")); }
                set { 
                    Data["Unattended"]["StopService"] = value ? "yes" : "no";
                    Save();
                }
            }

            public static String Password
            {
                get
                {
                    String encryptedPassword = GetValue("Unattended", "Password");
                    // The stored text is ciphertext keyed by MachineId. An empty entry means no
                    // password and skips decryption.
                    return String.IsNullOrEmpty(encryptedPassword) ? String.Empty : SecretHelper.UnattendedPassword.DecryptString(MachineId, encryptedPassword);
                }
                set {
                    Data["Unattended"]["Password"] = SecretHelper.UnattendedPassword.EncryptString(MachineId, value);
                    Save();
                }
            }

            /// <summary>
            /// The stored password is decrypted on each read of Password, which happens twice here.
            /// The ordinal, case-sensitive Equals then compares it with the input, and an empty
            /// input or an unset stored password always fails.
            /// </summary>
            public static bool ValidatePassword(string password)
            {
                if (string.IsNullOrEmpty(password))
                {
                    log.Error("Cannot validate password as the provided password is empty");
                    return false;
                }
                else if (string.IsNullOrEmpty(Password))
                {
                    log.Error("Cannot validate password as the unattended password is not set");
                    return false;
                }

                return Password.Equals(password);
            }
        }
    }
}

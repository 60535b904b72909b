/*
 * An xUnit collection that runs every test touching process-wide state one at a time, plus tests
 * of GlobalSettings, Lang translation, message display texts and Latency. Its fixture snapshots
 * the settings and version files, writes a small English and French language set under langs/ and
 * clears the Lang caches through reflection, so Lang rereads those files. On dispose it restores
 * each file's saved bytes or deletes files that did not exist before, removes langs/ if it created
 * the folder, reloads GlobalSettings and clears the caches again. InNewAppDomain lets a test see
 * GlobalSettings start up from scratch in another folder. State persists between tests, so tests
 * set Lang.Current or the settings they depend on before asserting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Common.Client;
using Common.Client.Messages;
using Common.Client.Models;
using Common.Client.Settings;
using Microsoft.Win32;
using Xunit;
using static Common.Client.Messages.VideoQualityMessage;

namespace RemoteSupport.Tests.Library
{
    /// <summary>
    /// Tests that read or write process-wide state kept in the working directory (settings/global.ini,
    /// langs/, the version file) or the Lang caches run in this one collection, one at a time.
    /// </summary>
    [CollectionDefinition(Name)]
    public class WorkingDirectory : ICollectionFixture<WorkingDirectory.Files>
    {
        /// <summary>
        /// The same constant is used by every [Collection] attribute that must join this
        /// collection, including VideoSettingsTests.
        /// </summary>
        public const string Name = "Working directory settings and langs";
        public const string VersionFile = "RemoteSupport-version.txt";

        /// <summary>
        /// Writes a small English and French language set, and puts back every file it touched
        /// (and the Lang caches) when the collection is done.
        /// </summary>
        public sealed class Files : IDisposable
        {
            /// <summary>
            /// A null value records that the file did not exist, so Dispose deletes it instead of
            /// writing it back.
            /// </summary>
            private readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
            /// <summary>
            /// This runs as a field initializer, before the constructor creates langs/, so it
            /// records whether the folder existed beforehand.
            /// </summary>
            private readonly bool createdLangs = !Directory.Exists("langs");

            public Files()
            {
                Save(GlobalSettings.FilePath); // the first use creates the file with its MachineId
                Save(VersionFile);
                Directory.CreateDirectory("langs");
                // The English set uses the placeholders %USERNAME%, %PRODUCT%, %SPACE% and
                // %NEWLINE%. The French set has only System, so its other lookups fall back to
                // English.
                Write(Path.Combine("langs", "lang.en.ini"),
                    "[V1]\nSystem=System\nUSERNAMEHasJoinedTheRoom=%USERNAME% has joined the room\nUSERNAMEHasLeftTheRoom=%USERNAME% has left the room\n" +
                    "TrialLicenseHasExpiredPleaseBuyAPermanentLicenseToContinueUsingThisProduct=Trial of %PRODUCT% expired\nGreeting=Hello%SPACE%world%NEWLINE%\n" +
                    "[V3]\nInvalidPassword=Invalid password\n");
                Write(Path.Combine("langs", "lang.fr.ini"), "[V1]\nSystem=Système\n");
                // Clears anything cached from earlier loads so the next use reads the files just
                // written.
                ResetLangCaches();
            }

            private void Save(string path) => saved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;

            private void Write(string path, string text)
            {
                // The snapshot is taken before overwriting so Dispose can put the original back.
                Save(path);
                File.WriteAllText(path, text, Encoding.UTF8);
            }

            public void Dispose()
            {
                foreach (var entry in saved)
                {
                    if (entry.Value == null) { File.Delete(entry.Key); }
                    else { File.WriteAllBytes(entry.Key, entry.Value); }
                }
                if (createdLangs) { Directory.Delete("langs", true); }
                // Reloads so the in-memory settings match the restored file.
                GlobalSettings.Reload();
                ResetLangCaches();
            }
        }

        /// <summary>
        /// Runs an action in a new AppDomain (so static state is built anew) with another working
        /// folder, and returns what it stored as "result" there.
        /// </summary>
        public static object InNewAppDomain(string workingFolder, CrossAppDomainDelegate action)
        {
            string folder = Directory.GetCurrentDirectory();
            // The new domain reuses this domain's setup information, so it resolves the same
            // assemblies. Its static state, such as GlobalSettings, starts empty.
            AppDomain domain = AppDomain.CreateDomain("Started elsewhere", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The working directory belongs to the process, so the new domain sees
                // workingFolder too. It is restored in finally even if the action throws.
                Directory.SetCurrentDirectory(workingFolder);
                domain.DoCallBack(action);
                // The action must store its value with SetData("result") in the new domain for it
                // to be returned here.
                return domain.GetData("result");
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
                AppDomain.Unload(domain);
            }
        }

        public static void ResetLangCaches()
        {
            foreach (var name in new[] { "_langs", "_defaultData", "_langData" })
            {
                // Sets the private static fields to null by name, so the next use of Lang rebuilds
                // them. A renamed field would make GetField return null and this line throw.
                typeof(Lang).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
    }

    [Collection(WorkingDirectory.Name)]
    public class GlobalSettingsTests
    {
        private static void WriteSettingsFile(string text)
        {
            // The file is written as UTF-16 and then reloaded, so the properties reflect the new
            // text.
            File.WriteAllText(GlobalSettings.FilePath, text, Encoding.Unicode);
            GlobalSettings.Reload();
        }

        [Fact]
        public void UnattendedPasswordIsStoredEncryptedAndSurvivesAReload()
        {
            GlobalSettings.Unattended.Password = "Pa55word";

            // The setter has already written the file, and the plain password must not appear in
            // it.
            Assert.DoesNotContain("Pa55word", File.ReadAllText(GlobalSettings.FilePath, Encoding.Unicode));
            GlobalSettings.Reload();
            Assert.Equal("Pa55word", GlobalSettings.Unattended.Password);
        }

        /// <summary>
        /// The comparison is case-sensitive. An empty given password fails, and an empty stored
        /// password rejects every input.
        /// </summary>
        [Theory]
        [InlineData("Pa55word", "Pa55word", true)]
        [InlineData("Pa55word", "pa55word", false)]
        [InlineData("Pa55word", "", false)]
        [InlineData("", "anything", false)]
        public void ValidatePasswordNeedsBothSidesSetAndEqual(string stored, string given, bool expected)
        {
            GlobalSettings.Unattended.Password = stored;

            Assert.Equal(expected, GlobalSettings.Unattended.ValidatePassword(given));
        }

        [Fact]
        public void AFileThatCannotBeReadAtTheFirstUseIsNotWrittenOver()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string file = Path.Combine(folder, GlobalSettings.FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "this line is not ini\n", Encoding.Unicode);

            // In a fresh domain GlobalSettings first loads from this folder. An unreadable file
            // gives an empty MachineId, and the check below shows the file was left untouched.
            Assert.Equal("", WorkingDirectory.InNewAppDomain(folder, () => AppDomain.CurrentDomain.SetData("result", GlobalSettings.MachineId)));

            Assert.Equal("this line is not ini\n", File.ReadAllText(file, Encoding.Unicode));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// In the first case the file's values override the defaults. In the second the corrupt
        /// file leaves the defaults: AutoUpdate true and Enable false.
        /// </summary>
        [Theory]
        [InlineData("[Global]\nAutoUpdate=no\n[Unattended]\nEnable=yes\n", false, true)]
        [InlineData("this line is not ini\n", true, false)]
        public void FileValuesOverlayTheDefaultsAndACorruptFileLeavesTheDefaults(string file, bool autoUpdate, bool enable)
        {
            WriteSettingsFile(file);

            Assert.Equal(autoUpdate, GlobalSettings.AutoUpdate);
            Assert.Equal(enable, GlobalSettings.Unattended.Enable);
            // These values are absent from both files, so they must equal the defaults in both
            // cases.
            Assert.True(GlobalSettings.Unattended.StopService);
            Assert.False(GlobalSettings.Unattended.IsWakeOnLanEnabled);
            Assert.Equal(VideoQuality.Automatic, GlobalSettings.VideoQuality);
            Assert.Equal(-1f, GlobalSettings.LastViewerWidthRatio);
            Assert.Equal(Guid.Empty, GlobalSettings.SignatureGuid);
            Assert.Equal("", GlobalSettings.Unattended.Password);
        }
    }

    [Collection(WorkingDirectory.Name)]
    public class LangTests
    {
        [Fact]
        public void AvailableLanguagesComeFromTheLangsFolder()
        {
            // The keys match the codes in the lang.<code>.ini file names that the fixture wrote.
            Assert.Equal("English", Lang.AvailableLangs["en"].Name);
            Assert.Equal("Français", Lang.AvailableLangs["fr"].Name);
        }

        [Theory]
        [InlineData("fr", "de-DE", "fr")]  // saved setting
        [InlineData("", "fr-CA", "fr")]    // thread culture's parent
        [InlineData("xx", "de-DE", "en")]  // nothing matches: English
        public void CurrentLanguageFallsBackFromSettingToCultureToEnglish(string saved, string culture, string expected)
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The culture is set before Current, because an empty setting falls back to the
                // culture's parent language: "fr-CA" gives "fr".
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                Lang.Current = saved;

                Assert.Equal(expected, Lang.Current);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        /// <summary>
        /// Greeting is missing in French, so the English text is used with %SPACE% and %NEWLINE%
        /// filled in. A key that is missing everywhere, or one in an unknown section, comes back
        /// upper-cased.
        /// </summary>
        [Theory]
        [InlineData("fr", "V1", "System", "Système")]
        [InlineData("fr", "V1", "Greeting", "Hello world\r\n")]  // missing in French: English, placeholders filled
        [InlineData("fr", "V1", "Nope", "NOPE")]                 // missing everywhere: the key upper-cased
        [InlineData("en", "V9", "System", "SYSTEM")]             // unknown section
        public void TranslateFallsBackToEnglishThenToTheKey(string lang, string section, string key, string expected)
        {
            Lang.Current = lang;

            Assert.Equal(expected, Lang.Translate(section, key));
        }
    }

    [Collection(WorkingDirectory.Name)]
    public class DisplayTextTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts in English even if
        /// another test changed Lang.Current.
        /// </summary>
        public DisplayTextTests() { Lang.Current = "en"; }

        /// <summary>
        /// Chats from "RELAY" of the form "&lt;name&gt; JOINED" or "&lt;name&gt; LEFT" become a
        /// "System" message with the translated sentence. An empty name, or any other sender, is
        /// left as sent.
        /// </summary>
        [Theory]
        [InlineData("RELAY", "Alice JOINED", "System", "Alice has joined the room")]
        [InlineData("RELAY", "Alice LEFT", "System", "Alice has left the room")]
        [InlineData("RELAY", " JOINED", "RELAY", " JOINED")]
        [InlineData("Bob", "Alice JOINED", "Bob", "Alice JOINED")]
        public void RelayJoinAndLeaveChatsAreTranslatedOnReceipt(string username, string text, string expectedUsername, string expectedText)
        {
            // The raw bytes go back through GenericMessage.TryParse, so the translation happens
            // when the message is parsed.
            byte[] raw = new ChatMessage(username, text).GetRawMessage();

            GenericMessage.TryParse(raw, null, raw.Length, out GenericMessage message);

            var chat = Assert.IsType<ChatMessage>(message);
            Assert.Equal(expectedUsername, chat.Username);
            Assert.Equal(expectedText, chat.Text);
        }

        [Theory]
        [InlineData(CannotConnectReason.InvalidPassword, "Invalid password")]
        [InlineData(CannotConnectReason.TrialExpired, "Trial of {0} expired")]
        [InlineData(CannotConnectReason.UsernameAlreadyUsed, "")]
        public void CannotConnectReasonsGiveTheirTexts(CannotConnectReason reason, string expected)
        {
            // The expected text is formatted with Product.Name, filling the {0} slot in the
            // expected value. An empty expected text stays "".
            Assert.Equal(string.Format(expected, Product.Name), new CannotConnectMessage(reason).GetTextReason());
        }

        [Fact]
        public void NoticesGiveTheirTexts()
        {
            string nl = Environment.NewLine;

            // Keys missing from the language files come back upper-cased, so these texts are key
            // names joined by line breaks.
            Assert.Equal("THELASTSHARERHASLEFTTHEROOM" + nl + "PLEASEWAITUNTILASCREENISSHARED", new SharerHasLeftMessage().GetText());
            Assert.Equal("THELASTSHARERHASLOCKEDHISSESSION" + nl + "PLEASEWAITUNTILTHESHARERUNLOCKSHISSESSION",
                new SharerSessionSwitchMessage((int)SessionSwitchReason.SessionLock).GetTextReason());
            // The SessionRemoteControl reason has no text.
            Assert.Equal("", new SharerSessionSwitchMessage((int)SessionSwitchReason.SessionRemoteControl).GetTextReason());
            Assert.EndsWith(nl + nl + "CAPTUREUACALTERNATIVE", new CannotCaptureSessionMessage().GetText());
            Assert.Equal("USERISNOTANADMIN", new RerunAsAdminMessage { Status = RerunAsAdminMessage.Statuses.UserIsNotAnAdmin }.GetStatusText());
            Assert.Equal("", new RerunAsAdminMessage { Status = RerunAsAdminMessage.Statuses.Success }.GetStatusText());
        }
    }

    [Collection(WorkingDirectory.Name)]
    public class LatencyTests
    {
        private static Latency WithSamples(VideoQuality saved, VideoQuality current, int latencyMs, int samples)
        {
            // The first call sets the chosen quality, which stays Automatic or fixed. The second,
            // passing false, moves only the current quality.
            var latency = new Latency();
            latency.SetVideoQuality(saved);
            latency.SetVideoQuality(current, false);
            // Each call stamps the sample latencyMs in the past, so it records a latency of about
            // that many milliseconds.
            for (int i = 0; i < samples; i++) { latency.GetLatency(DateTime.UtcNow.AddMilliseconds(-latencyMs)); }
            return latency;
        }

        [Fact]
        public void HighLatencyStepsTheQualityDownOnceInFifteenSeconds()
        {
            var latency = WithSamples(VideoQuality.Automatic, VideoQuality.VeryHigh, 2000, 100);

            Assert.True(latency.TryUpdateVideoQuality(out VideoQuality updated));
            Assert.Equal(VideoQuality.High, updated);
            // An immediate second attempt is refused, so the quality steps down only once.
            Assert.False(latency.TryUpdateVideoQuality(out _));
            Assert.Equal(VideoQuality.High, latency.CurrentVideoQuality);
        }

        /// <summary>
        /// The cases are: low latency raises Low to Medium, VeryHigh cannot rise, VeryLow cannot
        /// fall, 500 ms moves nothing, 98 samples are too few where 100 are enough, and a fixed
        /// Medium choice never moves.
        /// </summary>
        [Theory]
        [InlineData(VideoQuality.Automatic, VideoQuality.Low, 0, 100, true, VideoQuality.Medium)]
        [InlineData(VideoQuality.Automatic, VideoQuality.VeryHigh, 0, 100, false, VideoQuality.VeryHigh)]
        [InlineData(VideoQuality.Automatic, VideoQuality.VeryLow, 2000, 100, false, VideoQuality.VeryLow)]
        [InlineData(VideoQuality.Automatic, VideoQuality.High, 500, 100, false, VideoQuality.High)]
        [InlineData(VideoQuality.Automatic, VideoQuality.High, 2000, 98, false, VideoQuality.High)]
        [InlineData(VideoQuality.Medium, VideoQuality.Medium, 2000, 100, false, VideoQuality.Medium)]
        public void QualityMovesOnlyInAutomaticModeWithEnoughSamplesPastAThreshold(VideoQuality saved, VideoQuality current, int latencyMs, int samples, bool changed, VideoQuality expected)
        {
            var latency = WithSamples(saved, current, latencyMs, samples);

            Assert.Equal(changed, latency.TryUpdateVideoQuality(out _));
            Assert.Equal(expected, latency.CurrentVideoQuality);
        }

        [Fact]
        public void SampleFromTheFutureCountsAsZero()
        {
            // A timestamp a minute in the future gives 0 rather than a negative latency.
            Assert.Equal(0, new Latency().GetLatency(DateTime.UtcNow.AddMinutes(1)));
        }
    }
}

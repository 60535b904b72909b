/*
 * Unit tests for the client library's parsing and model types: connection links, command-line
 * switches, sharer-info templates and their special params, reassembly of uploaded file parts,
 * password generation and secret encryption, video settings, and a few small helpers. Each test
 * builds its subject straight from literal inputs and checks the resulting fields. Most tests
 * compare several fields at once as one tuple, so a single failure message shows every value.
 * VideoSettingsTests joins the working-directory collection because it sets static VideoSettings
 * values, and that collection runs its members one at a time. Several tests create temporary files
 * or set environment variables, and the tests that create temp files delete them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CentralizedAPI.Models;
using CentralizedAPI.Reports;
using Common.Client.Helpers;
using Common.Client.Interfaces;
using Common.Client.Messages;
using Common.Client.Models;
using Common.Client.Settings;
using log4net;
using log4net.Appender;
using log4net.Config;
using Xunit;
using static Common.Client.Messages.VideoQualityMessage;
using Role = Common.Client.Models.ConnectionInfo.ConnectionRole;

namespace RemoteSupport.Tests.Library
{
    /// <summary>
    /// TryParse takes the raw argument array: the first element is the link and the optional second
    /// element is the username.
    /// </summary>
    public class ConnectionInfoTests
    {
        [Fact]
        public void LinkGivesRelayRoleRoomUserAndSession()
        {
            // A fresh GUID is used so that the last path segment can only match if it really
            // becomes WebSessionId.
            string session = Guid.NewGuid().ToString();

            // The segments of "relay.test:8443/view/ROOM1/42/<guid>" map in order to host and
            // port, role, room, user id and web session id, and "Ann" becomes the username.
            Assert.True(ConnectionInfo.TryParse(new[] { "remotesupport://relay.test:8443/view/ROOM1/42/" + session, "Ann" }, out ConnectionInfo info));

            Assert.Equal(("relay.test", 8443, Role.Viewer, "ROOM1", "Ann", 42, session),
                (info.RelayHostname, info.Port, info.Role, info.RoomId, info.Username, info.UserId, info.WebSessionId));
        }

        /// <summary>
        /// Without a port, 443 is used. A port that is not a number is not split off:
        /// "relay.test:x" stays the hostname and 443 is used. An unknown role word still parses, as
        /// Undefined.
        /// </summary>
        [Theory]
        [InlineData("remotesupport://relay.test/share/R", "relay.test", 443, Role.Sharer)]
        [InlineData("remotesupport://relay.test:x/send-command/R", "relay.test:x", 443, Role.CommandSender)]
        [InlineData("remotesupport://relay.test/other/R", "relay.test", 443, Role.Undefined)]
        public void HostPortAndRoleFallBack(string link, string host, int port, Role role)
        {
            // Only the link is passed, so these roles parse without a username.
            Assert.True(ConnectionInfo.TryParse(new[] { link }, out ConnectionInfo info));

            Assert.Equal((host, port, role), (info.RelayHostname, info.Port, info.Role));
        }

        [Fact]
        public void UnattendedSharerIsNamedAfterMachineAndSession()
        {
            // For share-unattended the username starts with the machine name and '#', whatever
            // name was passed.
            Assert.True(ConnectionInfo.TryParse(new[] { "remotesupport://h/share-unattended/R", "Ann" }, out ConnectionInfo info));

            Assert.StartsWith(Environment.MachineName + "#", info.Username);
        }

        /// <summary>
        /// The cases are: no arguments, a bare switch, no room, an empty host, an empty role, an
        /// empty room, and a trailing '|' that splits into a second, empty username.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("/id")]
        [InlineData("remotesupport://h/view")]
        [InlineData("remotesupport:///view/R")]
        [InlineData("remotesupport://h//R")]
        [InlineData("remotesupport://h/view/")]
        [InlineData("remotesupport://h/view/R|")]  // empty username
        public void MalformedLinksAreRejected(string joinedArgs)
        {
            // A null input becomes an empty array, so TryParse is also tried with no arguments at
            // all.
            Assert.False(ConnectionInfo.TryParse(joinedArgs?.Split('|') ?? new string[0], out _));
        }
    }

    public class CommandLineArgumentsTests
    {
        [Fact]
        public void ClientConfigurationSwitchesAreReadCaseInsensitively()
        {
            // Switch names match in any case, e.g. "/ENABLE-UNATTENDED". Value switches take the
            // next element as their value.
            var args = new CommandLineArguments(new[] { "/ENABLE-UNATTENDED", "/unattended-password", "PwD", "/disable-wakeonlan",
                "/computer-name", "PC 1", "/folder-name", "Lab", "/owner-email", "a@b.test", "/update-checked" });

            Assert.True(args.IsClientConfiguration);
            // /disable-wakeonlan sets the nullable EnableWakeOnLan to false rather than leaving it
            // null.
            Assert.Equal((true, "PwD", (bool?)false, "PC 1", "Lab", "a@b.test", true),
                (args.EnableUnattended, args.UnattendedPassword, args.EnableWakeOnLan, args.ComputerName, args.FolderName, args.OwnerEmail, args.UpdateChecked));
        }

        [Fact]
        public void ConnectSwitchesAreNotClientConfiguration()
        {
            // "/unknown" is skipped without an error.
            var args = new CommandLineArguments(new[] { "/id", "123 456", "/password", "AB12", "/lite", "/unknown" });

            Assert.False(args.IsClientConfiguration);
            Assert.Equal(("123 456", "AB12", true), (args.IdToConnectTo, args.PasswordToUseToConnectTo, args.ForceLiteMode));
        }

        [Fact]
        public void ValueSwitchWithoutValueDoesNotSwallowTheNextSwitch()
        {
            // "/computer-name" takes the empty string that follows it, "/lite" after it still
            // counts, and a trailing "/id" with nothing after it gives "".
            var args = new CommandLineArguments(new[] { "/computer-name", "", "/lite", "/id" });

            Assert.Equal(("", true, ""), (args.ComputerName, args.ForceLiteMode, args.IdToConnectTo));
            // An empty computer name does not count as a client configuration.
            Assert.False(args.IsClientConfiguration);
        }

        [Fact]
        public void OnlyAnUnattendedSharerLinkIsAcceptedAndPasswordsAreNeitherLoggedNorShown()
        {
            Assert.Equal(Role.UnattendedSharer, new CommandLineArguments(new[] { "remotesupport://h/share-unattended/R" }).Info.Role);

            // MemoryAppender keeps every logged event in memory, so the test can search their
            // rendered messages.
            var logged = new MemoryAppender();
            BasicConfigurator.Configure(logged);
            try
            {
                // A view link is rejected with ApplicationException, and the password given with
                // it must appear in neither the exception message nor the log.
                var error = Assert.Throws<ApplicationException>(() => new CommandLineArguments(new[] { "remotesupport://h/view/R", "/password", "Pa55-Secret" }));
                Assert.DoesNotContain("Pa55-Secret", error.Message);
                // This check makes sure the rejection was logged at all, so the DoesNotContain
                // below cannot pass on an empty log.
                Assert.NotEmpty(logged.GetEvents());
                Assert.DoesNotContain(logged.GetEvents(), e => e.RenderedMessage.Contains("Pa55-Secret"));
            }
            finally
            {
                // Drops the memory appender so later tests do not log into it.
                LogManager.GetRepository().ResetConfiguration();
            }
        }
    }

    public class SharerInfoTests
    {
        /// <summary>
        /// RegRead returns "key:value", so a test can see which key and value a Registry param
        /// asked for without reading the real registry.
        /// </summary>
        private sealed class FakeRegistry : IRegistryHelper
        {
            public object RegRead(string keyName, string valueName, object defaultValue) => keyName + ":" + valueName;
            public void RegWrite(string keyName, string valueName, object value, object valueKind) { }
            public void RegDelete(object key, string keyPath, string valueName) { }
        }

        [Fact]
        public void TemplateSectionsGetTheirParamsResolved()
        {
            Environment.SetEnvironmentVariable("RS_TEST_USER", "ann");

            // Each {Name | args} param in the template's values is resolved, and a section with no
            // keys, like [Empty], is still listed.
            var info = new SharerInfo("[Computer]\nUser={Environment | RS_TEST_USER}\nKey={Registry | HKLM\\Soft | Id}\n[Empty]\n", new FakeRegistry());

            Assert.Equal(new[] { "Computer", "Empty" }, info.sharerInfoSections.Select(s => s.Name));
            Assert.Equal(new[] { new KeyValuePair<string, string>("User", "ann"), new KeyValuePair<string, string>("Key", "HKLM\\Soft:Id") },
                info.sharerInfoSections[0].SharerInfoSectionParam);
            // Building from template text writes no file at fileName.
            Assert.False(File.Exists(info.fileName));
        }

        /// <summary>
        /// "a{b{c}}{d}" gives the deepest param "{c}". "{x}{y}" has two params of equal depth, so
        /// the leftmost wins. An unclosed brace gives "".
        /// </summary>
        [Theory]
        [InlineData("a{b{c}}{d}", "{c}")]
        [InlineData("{x}{y}", "{x}")]
        [InlineData("no braces {", "")]
        public void MostNestedParamIsTheLeftmostDeepest(string value, string expected)
        {
            Assert.Equal(expected, SharerInfoParamParser.GetMostNestedSpecialParam(value));
        }

        [Fact]
        public void NestedParamFeedsTheOuterOne()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "first", "second" });
            Environment.SetEnvironmentVariable("RS_TEST_LINE", "2");

            // The inner {Environment | RS_TEST_LINE} resolves first, to "2". Then {FileLine | 2 |
            // "file"} returns "second", so line numbers start at 1. The quoted path is accepted.
            Assert.True(SharerInfoParamParser.TryCompute("Line: {FileLine | {Environment | RS_TEST_LINE} | \"" + file + "\"}", out string result, out var invalid));

            Assert.Equal("Line: second", result);
            Assert.Empty(invalid);
            File.Delete(file);
        }

        /// <summary>
        /// An unknown name yields the name itself. Registry without a helper returns its inner text
        /// unchanged. Registry with one argument, an empty variable name, a line that is not a
        /// number and a missing ini file fail. An unset variable succeeds with null. A missing file
        /// for FileLine or FileVersion succeeds with "".
        /// </summary>
        [Theory]
        [InlineData("plain text", true, "plain text")]
        [InlineData("{Foo | x}", true, "Foo")]
        [InlineData("{Registry | HKLM\\Soft | Id}", true, "Registry | HKLM\\Soft | Id")]  // no registry helper
        [InlineData("{Registry | HKLM}", false, "")]
        [InlineData("{Environment | }", false, "")]
        [InlineData("{Environment | RS_TEST_UNSET}", true, null)]
        [InlineData("{FileLine | one | a.txt}", false, "")]
        [InlineData("{FileLine | 1 | missing.txt}", true, "")]
        [InlineData("{FileVersion | missing.exe}", true, "")]
        [InlineData("{Ini | missing.ini | S | K}", false, "")]
        public void SpecialParamRules(string value, bool expectedSuccess, string expected)
        {
            Assert.Equal(expectedSuccess, SharerInfoParamParser.TryComputeSpecialParam(value, out string result));
            Assert.Equal(expected, result);
        }

        [Theory]
        [InlineData("Unicode", "[S]\nK=v\n", "K", true, "v")]
        [InlineData("UTF-8", "[S]\nK=v\n", "K", true, "v")]
        [InlineData("Unicode", "[S]\nK=v\n", "Other", true, "")]
        public void IniParamReadsUtf16OrUtf8Files(string encoding, string content, string key, bool expectedSuccess, string expected)
        {
            string file = Path.GetTempFileName();
            // UTF-8 is written without a byte-order mark. Encoding.Unicode writes UTF-16
            // little-endian with one.
            File.WriteAllText(file, content, encoding == "UTF-8" ? (Encoding)new UTF8Encoding(false) : Encoding.Unicode);

            // A key that is missing from an existing section still succeeds, with "".
            Assert.Equal(expectedSuccess, SharerInfoParamParser.TryComputeSpecialParam("{Ini | " + file + " | S | " + key + "}", out string result));
            Assert.Equal(expected, result);
            File.Delete(file);
        }

        /// <summary>
        /// A template needs at least one ini section, and every param in it must be well formed. A
        /// '}' that closes no param is plain text.
        /// </summary>
        [Theory]
        [InlineData("[S]\nK={Environment | PATH}\n", true)]
        [InlineData("[S]\nK={Registry | x}\n", false)]
        [InlineData("no ini here\n", false)]
        [InlineData("[S]\nK=50%}\n", true)]  // a '}' that closes no param is text
        public void TemplateFormatIsValidated(string template, bool expected)
        {
            Assert.Equal(expected, SharerInfoParamParser.IsValidFormat(template, out string error));
            // The error text is empty exactly when the template is valid.
            Assert.Equal(expected, error == "");
        }

        [Fact]
        public void TemplateIsValidatedWhereTheWorkingFolderCannotBeWritten()
        {
            string folder = Directory.GetCurrentDirectory();
            string gone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(gone);
            try
            {
                // Entering the folder and then deleting it leaves a current directory that no
                // longer exists, so nothing can be written there. Validation must still succeed.
                Directory.SetCurrentDirectory(gone);
                Directory.Delete(gone);

                Assert.True(SharerInfoParamParser.IsValidFormat("[S]\nK=v\n", out string error), error);
            }
            finally
            {
                // Restores the original working directory, which is process-wide, for the tests
                // that follow.
                Directory.SetCurrentDirectory(folder);
            }
        }
    }

    public class UploadedFileTests
    {
        /// <summary>
        /// Every byte of a part equals its sequence number, so the test can tell which part landed
        /// where. The last argument is the length the message declares.
        /// </summary>
        private static UploadFileMessage Part(int sequence, int length, int uploadId = 7) =>
            new UploadFileMessage(uploadId, sequence, Enumerable.Repeat((byte)sequence, length).ToArray(), length);

        [Fact]
        public void PartsInAnyOrderAreJoinedIntoTheFile()
        {
            // The GUID-named folder does not exist yet, and Create still succeeds in writing into
            // it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "f.bin");
            // The expected length 2 * 65518 + 1 = 131037 is two full parts of 65518 bytes plus a
            // 1-byte third part.
            var file = new UploadedFile(Role.Viewer, 7, "f.bin", 2 * 65518 + 1, path);

            // The parts arrive in the order 3, 1, 2 but are joined by sequence number, starting at
            // 1.
            foreach (int sequence in new[] { 3, 1, 2 }) { file.AppendData(Part(sequence, sequence == 3 ? 1 : 65518)); }

            Assert.True(file.Create(out string error), error);
            byte[] data = File.ReadAllBytes(path);
            // Byte 0 comes from part 1, byte 65518 is the first byte of part 2, and byte 131036,
            // the last, comes from part 3.
            Assert.Equal((131037, 1, 2, 3), (data.Length, data[0], data[65518], data[131036]));
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        [Fact]
        public void PartsOfAnotherUploadOrOutOfRangeOrTooLongAreIgnoredAndResendsCountOnce()
        {
            var file = new UploadedFile(Role.Viewer, 7, "f", 100, "unused");

            // For a 100-byte file only sequence 1 is in range. So another upload id, sequence 0,
            // sequence 2, a 101-byte part and a part declaring 10 bytes but carrying 5 are all
            // dropped.
            file.AppendData(Part(1, 10, uploadId: 8));
            file.AppendData(Part(0, 10));
            file.AppendData(Part(2, 10));
            file.AppendData(Part(1, 101));
            file.AppendData(new UploadFileMessage(7, 1, new byte[5], 10));
            Assert.Equal(0, file.CurrentLength);

            file.AppendData(Part(1, 30));
            // The resent part 1 replaces the earlier one, so the length is 40, not 70.
            file.AppendData(Part(1, 40));
            Assert.Equal(40, file.CurrentLength);
        }

        /// <summary>
        /// 60 of 100 bytes gives a length mismatch. For 65519 bytes two parts are needed, but only
        /// sequence 1 arrives, so the error names 2.
        /// </summary>
        [Theory]
        [InlineData(100, 60, "expected data length (100) is not equals to received data length (60)")]
        [InlineData(65519, 65519, "missing sequence number 2")]
        public void IncompleteUploadIsNotWritten(int length, int firstPartLength, string expectedError)
        {
            var file = new UploadedFile(Role.Viewer, 7, "f", length, "never-written.bin");
            file.AppendData(Part(1, firstPartLength));

            Assert.False(file.Create(out string error));
            Assert.Contains(expectedError, error);
            // A failed Create writes no file.
            Assert.False(File.Exists("never-written.bin"));
        }
    }

    public class CredentialTests
    {
        [Fact]
        public void GeneratedPasswordsUseOnlyUnambiguousCharacters()
        {
            string password = Password.Generate(200);

            Assert.Equal(200, password.Length);
            // The allowed set leaves out I, J, L, O and 0.
            Assert.All(password, c => Assert.Contains(c, "ABCDEFGHKMNPQRSTUVWXYZ123456789"));
            // A length of 0 gives an empty password.
            Assert.Equal("", Password.Generate(0));
        }

        [Fact]
        public void UnattendedSecretRoundTripsOnlyWithTheSameSalt()
        {
            // The first argument is the salt. The same password with another salt gives a
            // different cipher text.
            string cipher = SecretHelper.UnattendedPassword.EncryptString("machine-1", "Pa55word");

            Assert.NotEqual(cipher, SecretHelper.UnattendedPassword.EncryptString("machine-2", "Pa55word"));
            Assert.Equal("Pa55word", SecretHelper.UnattendedPassword.DecryptString("machine-1", cipher));
            // Empty plain text encrypts to "", and a null cipher text decrypts to "".
            Assert.Equal("", SecretHelper.UnattendedPassword.EncryptString("machine-1", ""));
            Assert.Equal("", SecretHelper.UnattendedPassword.DecryptString("machine-1", null));
        }
    }

    [Collection(WorkingDirectory.Name)]
    public class VideoSettingsTests
    {
        /// <summary>
        /// Target sizes: 2560x1440 at VeryHigh shrinks to 1920x1080, and portrait input shrinks to
        /// 1080x1920. 1280x720 at VeryHigh is kept, then High, Medium, Low and VeryLow scale it
        /// down. The bitrate follows the target width: 1920 gives 8000000, widths from 906 to 1280
        /// give 1500000, 702 gives 800000 and 496 gives 400000. The frame rate steps 20, 10, 5, 3,
        /// 2.
        /// </summary>
        [Theory]
        [InlineData(2560, 1440, VideoQuality.VeryHigh, true, 1920, 1080, 8000000, 20)]
        [InlineData(1440, 2560, VideoQuality.VeryHigh, true, 1080, 1920, 1500000, 20)]
        [InlineData(1280, 720, VideoQuality.VeryHigh, false, 1280, 720, 1500000, 20)]
        [InlineData(1280, 720, VideoQuality.High, true, 1109, 624, 1500000, 10)]
        [InlineData(1280, 720, VideoQuality.Medium, true, 906, 510, 1500000, 5)]
        [InlineData(1280, 720, VideoQuality.Low, false, 702, 395, 800000, 3)]
        [InlineData(1280, 720, VideoQuality.VeryLow, true, 496, 279, 400000, 2)]
        public void QualityScalesTheTargetAndWidthPicksTheBitrate(int width, int height, VideoQuality quality, bool highQuality,
            int targetWidth, int targetHeight, int bitrate, int framerate)
        {
            // Init runs first, and the quality flags are set after it.
            VideoSettings.Init(width, height);
            VideoSettings.HighQuality = highQuality;
            VideoSettings.EncodingVideoQuality = quality;

            // KeyFrameInterval is 1 when HighQuality is set and 2 otherwise.
            Assert.Equal((targetWidth, targetHeight, bitrate, framerate, highQuality ? 1f : 2f),
                (VideoSettings.TargetWidth, VideoSettings.TargetHeight, VideoSettings.Bitrate, VideoSettings.Framerate, VideoSettings.KeyFrameInterval));
        }
    }

    public class SmallHelperTests
    {
        /// <summary>
        /// Units step by 1000, not 1024, with up to two decimals. 999999999999 rounds to "1000 Gb"
        /// rather than moving up to "1 Tb".
        /// </summary>
        [Theory]
        [InlineData(999L, "999 bytes")]
        [InlineData(1000L, "1 Kb")]
        [InlineData(1234567L, "1.23 Mb")]
        [InlineData(999999999999L, "1000 Gb")]
        [InlineData(1500000000000L, "1.5 Tb")]
        public void ByteCountsBecomeReadable(long bytes, string expected)
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes the decimal separator '.', and the previous culture is
            // restored in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try { Assert.Equal(expected, ConvertHelper.ConvertNbBytesIntoReadableString(bytes)); }
            finally { Thread.CurrentThread.CurrentCulture = previous; }
        }

        [Fact]
        public void FoldersAreTheSameWhenTheirIdsAre()
        {
            var folders = new[] { new UserComputerFolder { Id = 1, Name = "a" }, new UserComputerFolder { Id = 1, Name = "b" }, new UserComputerFolder { Id = 2, Name = "a" } };

            // The comparer looks only at Id, so Distinct keeps the first folder of each id: ids 1
            // and 2, both named "a".
            Assert.Equal(new[] { "a", "a" }, folders.Distinct(new UserComputerFolderComparer()).Select(f => f.Name));
        }

        [Theory]
        [InlineData("last30days", true)]
        [InlineData("Last7Days", false)]
        public void OnlyKnownReportNamesAreValid(string name, bool expected)
        {
            // "last30days" is accepted and "Last7Days" is not.
            Assert.Equal(expected, SumUpReportName.IsValidName(name));
        }
    }
}

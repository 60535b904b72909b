/*
 * Checks the wire format of Common.Client.Messages without a network or a TLS handshake. Every
 * message type is turned into raw bytes, read back by GenericMessage.Read from a stream that gives
 * out only a few bytes per call, and parsed by TryParse into a message of the same type with the
 * same bytes. Further tests pin down how Read frames messages one after another, what it reports
 * for streams that end too soon, which headers it rejects by throwing, and which malformed bodies
 * make TryParse return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using Common.Client;
using Common.Client.Messages;
using Microsoft.Win32;
using Xunit;
using static Common.Client.Messages.VideoQualityMessage;

namespace RemoteSupport.Tests.Library
{
    public class MessageTests
    {
        /// <summary>
        /// GenericMessage.Read takes an SslStream; this one reads the inner stream as is, at most
        /// chunk bytes per call, so the framing loop is exercised without a TLS handshake.
        /// </summary>
        private sealed class PlainSslStream : SslStream
        {
            private readonly int chunk;
            /// <summary>
            /// The default chunk of 7 bytes makes Read get headers and bodies in several pieces, so
            /// its loop has to join them.
            /// </summary>
            public PlainSslStream(byte[] bytes, int chunk = 7) : base(new MemoryStream(bytes)) { this.chunk = chunk; }
            /// <summary>
            /// Reads straight from the wrapped MemoryStream, leaving out the TLS layer, and never
            /// returns more than chunk bytes from one call.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => InnerStream.Read(buffer, offset, Math.Min(count, chunk));
        }

        /// <summary>
        /// Has one instance of each message type, plus cases whose text or dump is long enough to
        /// go past 16 bits.
        /// </summary>
        public static IEnumerable<object[]> AllMessages() => new GenericMessage[]
        {
            new SharerConnectionMessage("123456789", "Bob", true),
            new ViewerConnectionMessage("R1", "Ann", 42, "M1", "PC", Guid.NewGuid().ToString(), "pw", 1),
            new KeyboardInputMessage(65, true, false, true, 0, true, "é"),
            new MouseInputMessage(1, 12.5f, 99f),
            new ScreenFrameMessage(3, new DateTime(2024, 1, 2, 3, 4, 5), new byte[] { 1, 2, 3 }),
            new ChatMessage("Bob", "hi ✓"),
            new GetRoomUsernamesMessage(GetRoomUsernamesReason.UpdateRoomUserList, new List<string> { "Ann", "Bob" }),
            new SharerMouseMessage(CursorType.IBeam, 1.5f, 2f),
            new SharerInfoMessage(Common.Client.Messages.SharerInfoMessageType.InitInfo, Guid.NewGuid(), "[PC]\nName=x", true),
            new CannotConnectMessage(CannotConnectReason.InvalidPassword),
            new UploadMessage(UploadAction.Send, 7, 100, "a.txt", true),
            new UploadFileMessage(7, 1, new byte[] { 9, 8 }, 2),
            new ClipboardMessage("clip"),
            new SharerHasLeftMessage(),
            new SharerSessionSwitchMessage((int)SessionSwitchReason.SessionLock),
            new ChangeMonitorMessage(),
            new NoViewerLeftRelayMessage(),
            new SendCommandMessage(CommandName.BlockInput),
            new SendCommandMessage(CommandName.Win, (WindowsKeys)0x5B),
            new CannotCaptureSessionMessage(),
            new LicenseIsTrialMessage(12),
            new VideoQualityMessage(VideoQuality.Medium),
            new ValidatePasswordMessage(true, true, Guid.NewGuid(), "pw"),
            new RerunAsAdminMessage("admin", "secret", Guid.NewGuid(), true, RerunAsAdminMessage.Statuses.Success),
            new UnattendedIncomingSessionMessage(),
            new UnattendedCommandEventMessage(Guid.NewGuid().ToString(), "c1", TextType.StandardOutput, "dir", "C:\\", 5),
            new UnattendedCommandEventMessage(Guid.NewGuid().ToString(), "c1", TextType.StandardOutput, new string('o', 70000), "C:\\", 5), // text past 16 bits
            new MemoryDumpMessage("key"),
            new MemoryDumpResponseMessage("dump"),
            new MemoryDumpResponseMessage(new string('d', 70000)), // dump past 16 bits
        }.Select(m => new object[] { m });

        /// <summary>
        /// Discovery does not enumerate the data, so the cases are built when the tests run;
        /// several are given new GUIDs each time they are built.
        /// </summary>
        [Theory]
        [MemberData(nameof(AllMessages), DisableDiscoveryEnumeration = true)]
        public void EveryMessageRoundTripsThroughReadAndTryParse(GenericMessage sent)
        {
            byte[] raw = sent.GetRawMessage();
            // The length in the header counts the whole frame, header included.
            Assert.Equal(raw.Length, GenericMessage.ParseMessageLength(raw));

            // A null callback is passed here; Relay passes a callback that does nothing in the
            // same position.
            byte[] read = GenericMessage.Read(new PlainSslStream(raw), out int bytesRead, null);

            Assert.Equal(raw.Length, bytesRead);
            Assert.True(GenericMessage.TryParse(read, null, bytesRead, out GenericMessage received));
            Assert.IsType(sent.GetType(), received);
            Assert.Equal(GenericMessage.ParseMessageType(raw), received.Type);
            // Turning the parsed message back into bytes must give exactly the bytes that were
            // sent, so serialization must lose nothing and add nothing.
            Assert.Equal(raw, received.GetRawMessage());
        }

        [Fact]
        public void UnattendedRelayBoundMessagesRoundTripThroughTheirOwnParsers()
        {
            // TryParse has no case for these two: only the relay receives them.
            byte[] init = new UnattendedInitializationMessage(Guid.NewGuid().ToString(), "PC").GetRawMessage();
            // Both messages are built and then parsed by their own GetMessage, because TryParse
            // cannot handle them.
            byte[] keepAlive = new UnattendedKeepAliveMessage().GetRawMessage();

            Assert.Equal(init, UnattendedInitializationMessage.GetMessage(init).GetRawMessage());
            Assert.Equal(keepAlive, UnattendedKeepAliveMessage.GetMessage(keepAlive).GetRawMessage());
        }

        [Fact]
        public void ReadTakesOneFrameAtATimeAndLeavesTheNextOnTheStream()
        {
            // The 40-character text makes the first frame span several 7-byte reads.
            byte[] first = new ChatMessage("Bob", new string('x', 40)).GetRawMessage();
            byte[] second = new LicenseIsTrialMessage(3).GetRawMessage();
            var stream = new PlainSslStream(first.Concat(second).ToArray());

            // Read must stop at the first frame's declared length and leave the second frame on
            // the stream for the next call.
            Assert.Equal(first, GenericMessage.Read(stream, out int firstRead, null));
            Assert.Equal(first.Length, firstRead);
            Assert.Equal(second, GenericMessage.Read(stream, out int secondRead, null));
            Assert.Equal(second.Length, secondRead);
        }

        [Theory]
        [InlineData("0008", 2)]                    // header cut short
        [InlineData("000810000000426f62", 0)]      // stream ends mid-body (declares 16 bytes, has 9)
        public void ReadReportsShortStreamsThroughBytesRead(string hex, int expectedBytesRead)
        {
            // A callback that does nothing is passed, so a short stream can be reported without a
            // null callback.
            GenericMessage.Read(new PlainSslStream(Hex(hex)), out int bytesRead, (s, a) => { });

            // The expected counts differ: a header that ends early reports the bytes it got, and a
            // body that ends early reports 0.
            Assert.Equal(expectedBytesRead, bytesRead);
        }

        [Theory]
        [InlineData("0002060000000000", "UNKNOWN MESSAGE TYPE")] // type 2 is not defined
        [InlineData("000801001000", "more than 1MB")]             // 1048577 bytes declared
        [InlineData("000805000000", "shorter than the common header")]
        public void ReadRejectsUnknownTypesAndImpossibleLengths(string hex, string expectedMessage)
        {
            // Assert.Throws matches the exact type, so Read must throw Exception itself, not a
            // subclass of it.
            var error = Assert.Throws<Exception>(() => GenericMessage.Read(new PlainSslStream(Hex(hex)), out _, null));

            // Only part of each error message is checked.
            Assert.Contains(expectedMessage, error.Message);
        }

        [Theory]
        [InlineData("0002060000000000")]                           // unknown type
        [InlineData("000a06000000")]                               // CannotConnect without its reason byte
        [InlineData("00080e0000000005000068690000")]               // Chat: username length runs past the end
        [InlineData("00030d0000000000000000000000")]               // ScreenFrame declaring less than its ticks
        [InlineData("00030e000000ffffffffffffffff")]               // ScreenFrame ticks outside DateTime
        [InlineData("001509000000080102")]                         // SendCommand with a cut key
        [InlineData("0045080000000000")]                           // MemoryDump with an empty key
        [InlineData("000714000000010000000100000005000000aabb")]   // UploadFile part longer than the frame
        public void TryParseReturnsFalseForMalformedBodies(string hex)
        {
            byte[] raw = Hex(hex);

            // Each malformed body must give false and a null message; the parse length is the
            // whole byte array.
            Assert.False(GenericMessage.TryParse(raw, null, raw.Length, out GenericMessage message));
            Assert.Null(message);
        }

        /// <summary>
        /// Turns each pair of hex digits into one byte; with an odd number of digits, the last
        /// digit is ignored, so "0a1" gives the single byte 0x0a.
        /// </summary>
        private static byte[] Hex(string hex) =>
            Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
    }
}

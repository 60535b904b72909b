/*
 * Models the message telling a viewer that the sharer's desktop cannot be captured. It has no
 * payload, so it serializes to a bare 6-byte header and is rebuilt without reading any bytes,
 * while GetText builds the text shown for it.
 */
using System;

namespace Common.Client.Messages
{
    public class CannotCaptureSessionMessage : GenericMessage
    {
        /// <summary>
        /// Message type : CannotCaptureSession
        /// {
        /// [2bytes] Message type
        /// [4bytes] MessageLength
        /// }
        /// </summary>
        public string GetText()
        {
            return Lang.Translate("V1", "TheSharerSCurrentDesktopCannotBeCapturedAtTheMoment") + Environment.NewLine + Lang.Translate("V1", "PleaseWaitUntilTheSharerComesBackToTheLastDesktopDisplayed") + Environment.NewLine + Environment.NewLine + Lang.Translate("V3", "CaptureUACAlternative");
        }
        public CannotCaptureSessionMessage()
        {
        }
        public override MessageType Type
        {
            get { return MessageType.CannotCaptureSession; }
        }
        public override byte[] GetRawMessage()
        {
            var headerLength = 6;
            var data = new byte[headerLength];

            // The type goes in byte 1 and byte 0 is left zero; bytes 2–5 hold the total length.
            data[1] = (byte)MessageType.CannotCaptureSession;
            Buffer.BlockCopy(BitConverter.GetBytes(headerLength), 0, data, 2, 4);
            return data;
        }
        public static GenericMessage GetMessage(byte[] message)
        {
            return new CannotCaptureSessionMessage();
        }
    }
}

/*
 * Carries the reason a connection was refused. The reason travels as one byte after the 6-byte
 * header, and GetMessage reads it back from offset 6. GetTextReason turns it into the text shown
 * to the user, mapping each listed reason to one or two translated sentences joined by a line
 * break.
 */
using System;

namespace Common.Client.Messages
{
    public class CannotConnectMessage : GenericMessage
    {
        public string GetTextReason()
        {
            // Stays empty for any reason value not listed in the switch, so the caller gets an
            // empty string rather than an error.
            var name = "";
            switch (Reason)
            {
                case CannotConnectReason.SharerAlreadyExist:
                    name =
                        Lang.Translate("V1", "ASessionIsAlreadyBeingSharedInThisRoomPleaseCloseTheCurrentSharingClientToShareYourScreen");
                    break;
                case CannotConnectReason.TooManyConnectionFromDifferentAgent:
                    name = Lang.Translate("V1", "TooManyConnectionFromDifferentAgent") + Environment.NewLine + Lang.Translate("V1", "PleaseWaitOrUpgradeYourLicense");
                    break;
                case CannotConnectReason.TooManyConnectionFromDifferentComputerName:
                    name = Lang.Translate("V1", "TooManyConnectionFromDifferentComputer") + Environment.NewLine + Lang.Translate("V1", "PleaseCloseYourOtherExistingConnectionOrUpgradeYourLicense");
                    break;
                case CannotConnectReason.TooManyConnectionFromSameComputerName:
                    name = Lang.Translate("V1", "TooManyConnectionFromTheSameComputer") + Environment.NewLine + Lang.Translate("V1", "PleaseCloseYourOtherExistingConnectionOrUpgradeYourLicense");
                    break;
                case CannotConnectReason.InvalidLicense:
                    name = Lang.Translate("V1", "LicenseIsInvalid");
                    break;
                case CannotConnectReason.TrialExpired:
                    // The translated text carries a %PRODUCT% placeholder, which is filled with
                    // the product name.
                    name = Lang.Translate("V1", "TrialLicenseHasExpiredPleaseBuyAPermanentLicenseToContinueUsingThisProduct").Replace("%PRODUCT%", Product.Name);
                    break;
                case CannotConnectReason.UnauthenticatedSession:
                    name =
                    Lang.Translate("V1", "RemoteControlHasStartedFromAnUnauthenticatedAgentSession") + Environment.NewLine + Lang.Translate("V1", "PleaseLogInToYourAgentAccountToStartTheRemoteControl");
                    break;
                case CannotConnectReason.UnattendedComputerNotRegistered:
                    name =
                            Lang.Translate("V1", "UnattendedComputerHasnTBeenRegisteredYet");
                    break;
                case CannotConnectReason.UnattendedIdAlreadyExist:
                    // This reason uses a fixed English text rather than a translation lookup.
                    name = "Unattended computer ID already exists.";
                    break;
                case CannotConnectReason.SharerIsNotConnected:
                    name =
                            Lang.Translate("V3", "NoActiveSharingSessionDetected");
                    break;
                case CannotConnectReason.InvalidPassword:
                    name =
                        Lang.Translate("V3", "InvalidPassword");
                    break;
                case CannotConnectReason.UnattendedServiceNotStarted:
                    name =
                        Lang.Translate("V3", "UnattendedServiceNotStarted");
                    break;
            }
            return name;
        }
        /// <summary>
        /// Set only in the constructor, both for a message being sent and for one decoded from byte
        /// 6.
        /// </summary>
        public CannotConnectReason Reason { get; private set; }

        public CannotConnectMessage(CannotConnectReason reason)
        {
            Reason = reason;
        }

        public override MessageType Type
        {
            get { return MessageType.CannotConnect; }
        }

        /// <summary>
        /// Message type : CannotConnect
        /// {
        /// [2bytes] Message type
        /// [4bytes] MessageLength
        /// [1byte] CannotConnectReason
        /// }
        /// </summary>
        public override byte[] GetRawMessage()
        {
            // The 6 header bytes plus the single reason byte give 7.
            var headerLength = 7;
            var data = new byte[headerLength];

            data[1] = (byte)MessageType.CannotConnect;
            // Bytes 2–5 hold the total length 7, written by BitConverter in the machine's byte
            // order.
            Buffer.BlockCopy(BitConverter.GetBytes(headerLength), 0, data, 2, 4);
            // The reason is narrowed to one byte, so only reason values from 0 to 255 survive the
            // round trip.
            data[6] = (byte)Reason;

            return data;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            // Reads only byte 6 and casts it back to the reason; a value outside the listed
            // reasons yields an empty text in GetTextReason.
            return new CannotConnectMessage((CannotConnectReason)message[6]);
        }
    }
}

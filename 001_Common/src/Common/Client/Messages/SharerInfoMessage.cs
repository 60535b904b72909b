using System;

namespace Common.Client.Messages
{
    /// <summary>
    ///     to avoid breaking backward compatibility, add new messages at the end of this Enum, do not remove or rename old ones
    ///     EOM means End Of Message
    /// </summary>
    public enum SharerInfoMessageType : short
    {
        InitInfo,
        ClosingConnectionWithAViewer,
        ViewerIsWaitingForApproval,
        ViewerIsNotWaitingForApprovalAnymore,
        AcceptViewerNoEOM,
        AcceptViewerEncryptionStartEOM,
        AcceptViewerEncryptionEndEOM,
        BlockViewerNoEOM,
        BlockViewerEncryptionStartEOM,
        BlockViewerEncryptionEndEOM,
        ShowChat,
        HideChat,
        ActivateControl,
        DeactivateControl,
        StartEOM,        // Start of annotation mode EOM
        EndEOM,          // End of annotation mode EOM
        StartSessionEOM, // Start of session highlighting
        EndSessionEOM,   // End of session highlighting
        CursorPositionEOM,
        CursorLeftDownEOM,
        CursorLeftUpEOM,
        CursorRightDownEOM,
        CursorRightUpEOM,
        DrawEOM,
        ClearEOM,
        NoAnnotationEOM,   // Other viewer denies annotations
        UpdateControlEOM,  // Viewer list update
        RequestControlEOM, // Other Viewer asks for control 
        OpenWhiteboardEOM,
        CloseWhiteboardEOM,
        StartAnnotationEOM, // Start of one annotation
        AddRectangleEOM,
        AddCircleEOM,
        AddEllipseEOM,
        AddTextEOM,
        UpdateEOM,              // Update of an annotation
        EndAnnotationEOM,       // Annotation finished
        DeleteAnnotationEOM,    // Remove annotation
        RetryConnection // the viewer will try to connect to the relay again
    }

    /// <summary>
    ///     Server: send to sharer client current information (ip address, id)
    ///     Viewer: ask server or sharer to close its connection with viewer (TCP)
    ///     Sharer: notify when a viewer is waiting for approval
    ///     Sharer: notify when the waiting viewer canceled its request
    ///     Sharer: accept viewer connection
    ///     Sharer: block viewer connection
    ///     Sharer: show viewer the chat box
    ///     Sharer: hide viewer the chat box
    ///     Sharer: give full control to the viewer
    ///     Sharer: remove full control for the viewer
    ///     Sharer: start annotation
    ///     (2 bytes) message type (x00 0C)
    ///     (4 bytes) total message length
    ///     (1 byte) message type (SharerInfoMessageType)
    ///     (1 byte) IsSharerAdAdmin
    ///     (2 bytes) length of sharer info
    ///     (16 bytes) viewer client id
    ///     (x bytes) sharer info (e.g. sharer ip address / domain)
    /// </summary>
    public class SharerInfoMessage : GenericMessage
    {
        public SharerInfoMessageType SharerInfoMessageType { get; private set; }

        public Guid ViewerClientId { get; private set; }

        public string SharerInfo { get; private set; }

        /// <summary>
        /// Sent in the byte that the layout names IsSharerAdAdmin. The constructor parameter
        /// isSharerAdAdmin sets this property.
        /// </summary>
        public bool IsSharerSystemUser { get; private set; }

        /// <summary>
        /// viewerClientId may be Guid.Empty. sharerInfo must not be null, or GetRawMessage throws.
        /// </summary>
        public SharerInfoMessage(SharerInfoMessageType sharerInfoMessageType, Guid viewerClientId, string sharerInfo, bool isSharerAdAdmin = false)
        {
            this.SharerInfoMessageType = sharerInfoMessageType;
            this.SharerInfo = sharerInfo;
            this.ViewerClientId = viewerClientId;
            IsSharerSystemUser = isSharerAdAdmin;
        }

        public override MessageType Type
        {
            get
            {
                return MessageType.SharerInfo;
            }
        }

        public override byte[] GetRawMessage()
        {
            byte[] sharerInfoBytes = System.Text.Encoding.UTF8.GetBytes(SharerInfo);

            // 4 bytes of fields and a 16-byte GUID follow the header, so the info text starts at
            // 26.
            int messageLength = 6 + 4 + 16 + sharerInfoBytes.Length;
            byte[] buffer = new byte[messageLength];
            buffer[1] = (byte)MessageType.SharerInfo; // buffer [0] normally set as x00
            Buffer.BlockCopy(BitConverter.GetBytes(messageLength), 0, buffer, 2, 4);
            // Truncates the short enum to one byte.
            buffer[6] = (byte)SharerInfoMessageType;
            buffer[7] = IsSharerSystemUser ? (byte)1 : (byte)0;
            // Big-endian 16-bit length, so the info text must stay below 65536 UTF-8 bytes.
            buffer[8] = (byte)(sharerInfoBytes.Length / 256);
            buffer[9] = (byte)(sharerInfoBytes.Length % 256);
            // The GUID lies between the length field and the text, so the text offset is fixed at
            // 26.
            Buffer.BlockCopy(this.ViewerClientId.ToByteArray(), 0, buffer, 10, 16);
            Buffer.BlockCopy(sharerInfoBytes, 0, buffer, 26, sharerInfoBytes.Length);

            return buffer;
        }

        public static GenericMessage GetMessage(byte[] message)
        {
            byte[] viewerClientIdBytes = new byte[16];
            Buffer.BlockCopy(message, 10, viewerClientIdBytes, 0, 16);
            Guid clientId = new Guid(viewerClientIdBytes);
            var isSystemAdAdmin = message[7] == 1;
            int sharerInfoLength = message[8] * 256 + message[9];
            string sharerInfo = System.Text.Encoding.UTF8.GetString(message, 26, sharerInfoLength);

            // An unknown type byte is cast without validation.
            return new SharerInfoMessage((SharerInfoMessageType)message[6], clientId, sharerInfo, isSystemAdAdmin);
        }
    }
}

namespace Common.Client
{
    /// <summary>
    /// Protocol version written at byte 6 of the viewer and unattended messages.
    /// </summary>
    internal enum MessageProtocol : byte
    {
        ConferenceProtocol = 1
    }
}

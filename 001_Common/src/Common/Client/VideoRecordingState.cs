/*
 * Recording states as int values from 0 to 3, with NotRecording as the default.
 */
namespace Common.Client
{
    public enum VideoRecordingState
    {
        NotRecording,
        Paused,
        GoingToRecord,
        Recording
    }
}

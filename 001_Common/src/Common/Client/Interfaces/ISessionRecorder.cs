/*
 * Exposes a recorder together with a screen picture setter, the current cursor handle and the
 * mouse position, the same data an IRecordedImage carries.
 */
using System;

namespace Common.Client.Interfaces
{
    public interface ISessionRecorder<TImage>
    {
        public IRecorder<TImage> Recorder { get; }

        public void SetScreenPicture(TImage image);

        public IntPtr CurrentCursorHandle { get; }
        float MousePercentageX { get; }
        float MousePercentageY { get; }
    }
}

/*
 * Bundles one captured frame with its RGB bytes, size, capture time, native cursor handle and
 * mouse position, so it can be handed to a recorder.
 */
using System;

namespace Common.Client.Interfaces
{
    public interface IRecordedImage<TImage>
    {
        TImage Image { get; set; }
        byte[] RGBArray { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        DateTime Timestamp { get; set; }
        IntPtr Cursor { get; set; }
        float MousePercentageX { get; set; }
        float MousePercentageY { get; set; }
    }
}

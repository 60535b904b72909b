/*
 * Disposable screenshot encoder with the same two Encode overloads: an image, or raw ARGB bytes
 * with their size, each with a timestamp.
 */
using System;

namespace Common.Client.Interfaces
{
    public interface IScreenshotEncoder<TImage> : IDisposable
    {
        int Encode(TImage screenshot, long timestamp);
        int Encode(byte[] argb, int width, int height, long timestamp);
    }
}

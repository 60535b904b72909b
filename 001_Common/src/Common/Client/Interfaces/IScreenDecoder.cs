/*
 * Disposable decoder: Decode takes a frame buffer with its used length and returns a bool, and
 * DecodeNext returns an image.
 */
using System;

namespace Common.Client.Interfaces
{
    public interface IScreenDecoder<TImage> : IDisposable
    {
        bool Decode(byte[] frame, int length);
        TImage DecodeNext();
    }
}

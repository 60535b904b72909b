/*
 * Exposes a frame display pipeline: its decoder and session recorder, the latest original image,
 * and a blocking queue of screen frames whose waits can be cancelled through the token source,
 * plus a display switch and a frame counter.
 */
using Common.Client.Messages;
using System.Collections.Concurrent;
using System.Threading;

namespace Common.Client.Interfaces
{
    public interface IFrameHandler<TImage>
    {
        public IScreenDecoder<TImage> ScreenDecoder { get; }
        public ISessionRecorder<TImage> SessionRecorder { get; }

        public TImage CurrentOriginalImage { get; }

        public CancellationTokenSource framesToDisplayCancellationTokenSource { get; }
        public BlockingCollection<ScreenFrameMessage> FramesToDisplay { get; }

        public bool DoDisplayFrames { get; set; }
        public long NbFrames { get; set; }
    }
}

/*
 * Contract for a disposable video recorder fed with captured frames. Frames sit in ImagesToRecord
 * under a long index, and IncrementIndex supplies the next index for AddImage.
 * ProcessRecordedImage takes a nullable object state, the shape of a timer or thread-pool
 * callback, and Initialize takes frame size and start time.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Common.Client.Interfaces
{
    public interface IRecorder<TImage> : IDisposable
    {
        public CancellationTokenSource RecordingCancellationTokenSource { get; }
        public ConcurrentDictionary<long, IRecordedImage<TImage>> ImagesToRecord { get; }

        public VideoRecordingState RecordingState { get; set; }

        public bool IsRecording { get; set; }
        public bool CanRecord { get; }

        public string? FinalDestinationFilePath { get; }

        long IncrementIndex();
        void AddImage(long index, IRecordedImage<TImage> recordedImage);
        void ProcessRecordedImage(object? state);
        bool SetState(VideoRecordingState state);
        void ResumeRecord(IRecordedImage<TImage> recordedImage);
        void DoRecord(IRecordedImage<TImage> recordedImage);
        void Initialize(int width, int height, DateTime timestamp);
    }
}

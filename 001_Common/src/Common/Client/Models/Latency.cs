/*
 * Measures message latency against a reference clock and, when the saved quality setting is
 * Automatic, steps the video quality down or up from the average of recent samples.
 * StartUpdatingOffset fetches a clock offset from NetworkTimeHelper at once and then every 10
 * seconds. GetLatency adds that offset to the local elapsed time and queues each result, and
 * TryUpdateVideoQuality averages that queue. Until StartUpdatingOffset has run, the offset is
 * zero.
 */
using Common.Client.Settings;
using log4net;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Common.Client.Helpers;
using Common.Client.Messages;

namespace Common.Client.Models
{
    internal class Latency
    {
        private const int MinLatencyToDowngradeQuality = 1000;
        private const int MaxLatencyToUpgradeQuality = 200;
        private const int MaxLatencyValueSaved = 100;
        private static readonly ILog log = LogManager.GetLogger("Latency");
        private readonly ConcurrentQueue<double> latencyValuesQueue = new ConcurrentQueue<double>();
        private Timer offsetTimer;
        private double offset;
        /// <summary>
        /// Starts at DateTime.MinValue so the first adjustment is not held back by the 15- and
        /// 60-second gaps.
        /// </summary>
        private DateTime lastVideoQualityAdjustmentTime = DateTime.MinValue;
        private readonly object lockVideoQuality = new object();
        internal VideoQualityMessage.VideoQuality CurrentVideoQuality
        {
            get
            {
                lock (this.lockVideoQuality)
                {
                    return this.currentVideoQuality;
                }
            }
        }
        private VideoQualityMessage.VideoQuality currentVideoQuality = VideoQualityMessage.VideoQuality.Uninitialized;
        private readonly object lockUpdateOffset = new object();
        private readonly object lockOffset = new object();

        internal Latency()
        {
            // Applies the stored setting without writing it back, since it was just read from the
            // settings.
            this.SetVideoQuality(GlobalSettings.VideoQuality, false);
        }

        internal void StartUpdatingOffset()
        {
            UpdateOffset(true); // Update offset here so that it's estimated before first calling GetLatency
            offsetTimer = new Timer(g => UpdateOffset(), null, 10000, 10000);
        }

        internal double GetLatency(DateTime sentTime)
        {
            // Example: a message sent 120 ms ago by the local clock, with an offset of -30 ms,
            // gives 90 ms; results below zero are clamped to 0.
            var latencyInMs = (DateTime.UtcNow - sentTime).TotalMilliseconds;
            lock (lockOffset) { latencyInMs += offset; }
            if (latencyInMs < 0) { latencyInMs = 0; }

            // Dropping the oldest value before adding one keeps the queue at no more than 100
            // samples, so the average covers the most recent ones.
            if (latencyValuesQueue.Count >= MaxLatencyValueSaved) { double lastValue; latencyValuesQueue.TryDequeue(out lastValue); }
            latencyValuesQueue.Enqueue(latencyInMs);

            return latencyInMs;
        }

        internal void SetVideoQuality(VideoQualityMessage.VideoQuality videoQuality, bool saveSettings = true)
        {
            // The setting is saved before the lock, and the live value changes only when it
            // differs from the current one.
            if (saveSettings) { Settings.GlobalSettings.VideoQuality = videoQuality; }
            lock (lockVideoQuality)
            {
                if (currentVideoQuality != videoQuality)
                {
                    currentVideoQuality = videoQuality;
                    if (VideoQualityMessage.VideoQuality.Automatic.Equals(videoQuality))
                    {
                        currentVideoQuality = VideoQualityMessage.VideoQuality.VeryHigh; // The automatic mode will start from the maximum
                    }
                }
            }
        }

        internal bool TryUpdateVideoQuality(out VideoQualityMessage.VideoQuality updatedVideoQuality)
        {
            updatedVideoQuality = currentVideoQuality;
            // Nothing changes unless the saved setting is Automatic and at least 99 samples exist;
            // the check reads the saved setting, because currentVideoQuality holds VeryHigh or a
            // stepped level instead.
            if (!VideoQualityMessage.VideoQuality.Automatic.Equals(Settings.GlobalSettings.VideoQuality) || latencyValuesQueue.Count < MaxLatencyValueSaved-1) { return false; }

            var averageLatency = latencyValuesQueue.Average();
            // A downgrade needs an average above 1000 ms and 15 seconds since the last adjustment;
            // an upgrade needs an average below 200 ms and 60 seconds.
            if (averageLatency > MinLatencyToDowngradeQuality && (DateTime.UtcNow - lastVideoQualityAdjustmentTime) > TimeSpan.FromSeconds(15)) // Latency is very bad, process the downgrade
            {
                // The timestamp is reset even when the helper returns the same level, so at the
                // lowest or highest level the wait starts again.
                lastVideoQualityAdjustmentTime = DateTime.UtcNow;
                updatedVideoQuality = VideoQualityHelper.GetLowerVideoQuality(currentVideoQuality);

                if (updatedVideoQuality != currentVideoQuality)
                {
                    log.Debug(string.Format("Downgrading video quality from {0} to {1}", currentVideoQuality, updatedVideoQuality));
                    lock (this.lockVideoQuality)
                    {
                        currentVideoQuality = updatedVideoQuality;
                    }

                    return true;
                }
            }
            else if (averageLatency < MaxLatencyToUpgradeQuality && (DateTime.UtcNow - lastVideoQualityAdjustmentTime) > TimeSpan.FromSeconds(60)) // Latency is good, we can upgrade the quality
            {
                lastVideoQualityAdjustmentTime = DateTime.UtcNow;
                updatedVideoQuality = VideoQualityHelper.GetHigherVideoQuality(currentVideoQuality);

                if (updatedVideoQuality != currentVideoQuality)
                {
                    log.Debug(string.Format("Upgrading video quality from {0} to {1}", currentVideoQuality, updatedVideoQuality));
                    lock (this.lockVideoQuality)
                    {
                        currentVideoQuality = updatedVideoQuality;
                    }

                    return true;
                }
            }

            return false;
        }

        private void UpdateOffset(bool doLog = false)
        {
            // TryEnter makes a timer tick that arrives while an update is still running return at
            // once instead of waiting behind it.
            if (Monitor.TryEnter(lockUpdateOffset))
            {
                try
                {
                    var newOffset = NetworkTimeHelper.GetTimeOffsetInMs();

                    lock (lockOffset) { offset = newOffset; }

                    if (doLog) { log.Debug("New time offset between viewer and reference time : " + offset + "ms"); }
                }
                catch (Exception e)
                {
                    // A failed lookup keeps the previous offset.
                    log.Error("An error occurred while updating offset", e);
                }
                finally
                {
                    Monitor.Exit(lockUpdateOffset);
                }
            }
        }
    }
}

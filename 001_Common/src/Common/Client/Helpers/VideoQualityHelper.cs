using static Common.Client.Messages.VideoQualityMessage;

namespace Common.Client.Helpers
{
    /// <summary>
    /// Steps the video quality one level along VeryLow, Low, Medium, High, VeryHigh; the ends stay
    /// where they are.
    /// </summary>
    public static class VideoQualityHelper
    {
        private static readonly VideoQuality[] Steps = { VideoQuality.VeryLow, VideoQuality.Low, VideoQuality.Medium, VideoQuality.High, VideoQuality.VeryHigh };

        public static VideoQuality GetLowerVideoQuality(VideoQuality current)
        {
            int index = System.Array.IndexOf(Steps, current);
            return index > 0 ? Steps[index - 1] : VideoQuality.VeryLow;
        }

        public static VideoQuality GetHigherVideoQuality(VideoQuality current)
        {
            int index = System.Array.IndexOf(Steps, current);
            return index >= 0 && index < Steps.Length - 1 ? Steps[index + 1] : VideoQuality.VeryHigh;
        }
    }
}

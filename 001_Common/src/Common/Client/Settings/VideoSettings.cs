/*
 * Derives encoder and mouse-update settings from the screen size and a quality level. Init records
 * the capture size, scaled down so neither side exceeds 1920, and applies the defaults. Reload
 * then computes target size, rates, bitrate and key-frame interval, and it runs again whenever
 * EncodingVideoQuality or HighQuality is assigned. The defaults start at zero, so Init must run
 * before the targets mean anything.
 */
using System;
using static Common.Client.Messages.VideoQualityMessage;

namespace Common.Client.Settings
{
    public static class VideoSettings
    {
        private const int DefaultMouseSmoothRate = 5;
        private const int MaxSupportedVP8WidthHeight = 1920; //Max supported by the encoder, does not apply to the decoder
        internal const bool DefaultHighQuality = true;
        internal const int DefaultFrameRate = 20;
        internal const int DefaultViewerMousePositionCaptureRate = 20;
        internal const int DefaultSharerMousePositionSendRate = 24;
        internal const VideoQuality DefaultQuality = VideoQuality.VeryHigh;

        /// <summary>
        /// Zero until Init runs. The TargetWidth and TargetHeight initializers copy these zeros
        /// when the type starts.
        /// </summary>
        public static int DefaultTargetWidth;
        public static int DefaultTargetHeight;

        private static VideoQuality _encodingVideoQuality;
        public static VideoQuality EncodingVideoQuality
        {
            get
            {
                return _encodingVideoQuality;
            }

            // Assigning recomputes everything through Reload, so callers need no separate Reload
            // call.
            set
            {
                _encodingVideoQuality = value;
                Reload();
            }
        }

        private static bool _highQuality;
        public static bool HighQuality
        {
            get
            {
                return _highQuality;
            }

            set
            {
                _highQuality = value;
                Reload();
            }
        }
        public static float KeyFrameInterval { get; private set; }
        public static int MouseSmoothRate { get; private set; } = DefaultMouseSmoothRate;
        public static int TargetWidth { get; private set; } = DefaultTargetWidth;
        public static int TargetHeight { get; private set; } = DefaultTargetHeight;
        public static int Bitrate { get; private set; }

        /// <summary>
        /// Outside code may set these, but Reload overwrites the frame and mouse rates for every
        /// quality its switch handles.
        /// </summary>
        public static int Framerate { get; set; } = DefaultFrameRate;
        public static int ViewerMousePositionCaptureRate { get; set; } = DefaultViewerMousePositionCaptureRate;
        public static int SharerMousePositionSendRate { get; set; } = DefaultSharerMousePositionSendRate;
        public static string DisplayName { get; set; }

        public static void Init(int defaultTargetWidth, int defaultTargetHeight)
        {
            DefaultTargetWidth = defaultTargetWidth;
            DefaultTargetHeight = defaultTargetHeight;

            // Example: 3840x2160 is wider than tall, so the height becomes ceil(2160 * 1920 /
            // 3840f) = 1080 and the width 1920. Sizes within 1920 on both sides are kept.
            if (DefaultTargetWidth > MaxSupportedVP8WidthHeight || DefaultTargetHeight > MaxSupportedVP8WidthHeight)
            {
                //Reduce resolution to maxSupported & keep aspect-ratio
                if (DefaultTargetWidth > DefaultTargetHeight)
                {
                    DefaultTargetHeight = (int)Math.Ceiling(DefaultTargetHeight * MaxSupportedVP8WidthHeight / (float)DefaultTargetWidth);
                    DefaultTargetWidth = MaxSupportedVP8WidthHeight;
                }
                else
                {
                    DefaultTargetWidth = (int)Math.Ceiling(DefaultTargetWidth * MaxSupportedVP8WidthHeight / (float)DefaultTargetHeight);
                    DefaultTargetHeight = MaxSupportedVP8WidthHeight;
                }
            }

            // Each of these setters triggers Reload, and the explicit call recomputes once more
            // with both set. HighQuality is assigned first, so the first Reload still sees the
            // earlier quality.
            HighQuality = DefaultHighQuality;
            EncodingVideoQuality = DefaultQuality;
            Reload();
        }

        public static void Reload()
        {
            //Calculate target height & width
            TargetWidth = (int)Math.Ceiling(DefaultTargetWidth * Math.Sqrt((short)EncodingVideoQuality) / 10); //Temporary to reduce resolution / bitrate as 10 is max
            TargetHeight = (int)Math.Ceiling(DefaultTargetHeight * Math.Sqrt((short)EncodingVideoQuality) / 10);

            //Calculate video settings
            switch (EncodingVideoQuality)
            {
                case VideoQuality.VeryHigh:
                    ViewerMousePositionCaptureRate = DefaultViewerMousePositionCaptureRate;
                    SharerMousePositionSendRate = DefaultSharerMousePositionSendRate;
                    MouseSmoothRate = DefaultMouseSmoothRate;
                    Framerate = DefaultFrameRate;
                    break;
                case VideoQuality.High:
                    ViewerMousePositionCaptureRate = 10;
                    SharerMousePositionSendRate = 12;
                    MouseSmoothRate = 4;
                    Framerate = 10;
                    break;
                case VideoQuality.Medium:
                    ViewerMousePositionCaptureRate = 6;
                    SharerMousePositionSendRate = 8;
                    MouseSmoothRate = 3;
                    Framerate = 5;
                    break;
                case VideoQuality.Low:
                    ViewerMousePositionCaptureRate = 3;
                    SharerMousePositionSendRate = 5;
                    MouseSmoothRate = 2;
                    Framerate = 3;
                    break;
                case VideoQuality.VeryLow:
                    ViewerMousePositionCaptureRate = 2;
                    SharerMousePositionSendRate = 3;
                    MouseSmoothRate = 1;
                    Framerate = 2;
                    break;
            }

            // The bitrate is chosen from TargetWidth alone. Example: width 1280 gives 4,000,000
            // with HighQuality and 1,500,000 without. The 960 and 854 tiers give the same values,
            // and below 640 HighQuality has no effect.
            if (TargetWidth >= MaxSupportedVP8WidthHeight) //1080p and more
            {
                Bitrate = (HighQuality ? 8000 : 4000) * 1000;
            }
            else if (TargetWidth >= 1280) //720p
            {
                Bitrate = (HighQuality ? 4000 : 1500) * 1000;
            }
            else if (TargetWidth >= 960) //480p
            {
                Bitrate = (HighQuality ? 1500 : 1200) * 1000;
            }
            else if (TargetWidth >= 854) //360p
            {
                Bitrate = (HighQuality ? 1500 : 1200) * 1000;
            }
            else if (TargetWidth >= 640) //240p
            {
                Bitrate = (HighQuality ? 1200 : 800) * 1000;
            }
            else //180p and less
            {
                Bitrate = 400 * 1000;
            }

            // HighQuality shortens the key-frame interval from 2 to 1.
            KeyFrameInterval = HighQuality ? 1f : 2f;
        }

        internal static string GetCurrentDescription()
        {
            // The pieces are concatenated before formatting, so placeholders {0} to {6} take the
            // seven values in the order they are listed.
            return string.Format("Video settings: " + Environment.NewLine +
                                 "Encoder Target {0}x{1}" + Environment.NewLine +
                                 "ViewerMousePositionCaptureRate: {2}" + Environment.NewLine +
                                 "SharerMousePositionSendRate: {3}" + Environment.NewLine +
                                 "MouseSmoothRate: {4}" + Environment.NewLine +
                                 "Framerate: {5}" + Environment.NewLine +
                                 "Bitrate: {6}", TargetWidth, TargetHeight, ViewerMousePositionCaptureRate, SharerMousePositionSendRate, MouseSmoothRate, Framerate, Bitrate);
        }
    }
}

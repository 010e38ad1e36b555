using Renmevik.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Converts between video positions and field indices. A field is half a frame, so a frame
    /// index is the field index divided by two. A video position of long.MinValue or long.MaxValue
    /// is passed through unchanged as a sentinel.
    /// </summary>
    public class VideoPositionHelperBase
    {

        /// <summary>
        /// Rounds a given video position to the closest frame position or field position.
        /// This is useful to ensure that the timing between a media stream (video/audio/PCM) 
        /// and a presentation stream (overlay) on a same timing stream is perfectly accurate.
        /// </summary>
        /// <param name="videoPosition">The video position to round.</param>
        /// <param name="avgTimePerFrame"></param>
        /// <param name="vprm">The rounding mode.</param>
        /// <returns></returns>
        public static long RoundVideoPosition(long videoPosition, double avgTimePerFrame, VideoPositionRoundingMode vprm)
        {
            // Rounded to the nearest whole unit, because field positions are fractional when
            // avgTimePerFrame is odd.
            if (videoPosition == long.MinValue || videoPosition == long.MaxValue)
            {
                return videoPosition;
            }

            double vpDouble = RoundVideoPositionDouble(videoPosition, avgTimePerFrame, vprm);
            long roundedPos = (long)System.Math.Round(vpDouble);

            return roundedPos;
        }

        /// <summary>
        /// Rounds a given video position to the closest frame position or field position.
        /// This is useful to ensure that the timing between a media stream (video/audio/PCM) 
        /// and a presentation stream (overlay) on a same timing stream is perfectly accurate.
        /// </summary>
        /// <param name="videoPosition">The video position to round.</param>
        /// <param name="avgTimePerFrame"></param>
        /// <param name="vprm">The rounding mode.</param>
        /// <returns></returns>
        protected static double RoundVideoPositionDouble(long videoPosition, double avgTimePerFrame, VideoPositionRoundingMode vprm)
        {
            // With no rounding mode or no usable frame duration, the position is returned
            // unchanged. GetFieldIndex would instead substitute defaults.
            if (vprm == VideoPositionRoundingMode.None || avgTimePerFrame <= 0.0 || videoPosition == long.MinValue || videoPosition == long.MaxValue)
            {
                return videoPosition;
            }

            long leftFI = GetFieldIndex(
                                    videoPosition,
                                    avgTimePerFrame,
                                    vprm);

            // Example: at 400000 per frame, field 3 maps back to 3 * 200000 = 600000.
            double fieldInterval = avgTimePerFrame / 2.0;
            double videoPositionD = leftFI * fieldInterval;
            return videoPositionD;
        }


        /// <summary>
        /// Computes the index of the field (starting from 0) corresponding to a given video position.
        /// Fields are enumerated starting from the bottom one. 
        /// </summary>
        /// <param name="videoPosition"></param>
        /// <param name="frameRate"></param>
        /// <param name="vprm"></param>
        /// <returns></returns>
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3" )]
        public static long GetFieldIndex(long videoPosition, FrameRate frameRate, VideoPositionRoundingMode vprm)
        {
            // Sentinel positions are not divided, so they keep their meaning instead of becoming
            // huge field indices.
            if (videoPosition == long.MinValue || videoPosition == long.MaxValue)
            {
                return videoPosition;
            }
            
            double avgTimePerFrame = frameRate.AverageTimePerFrame;
            long fieldIndex = GetFieldIndex(videoPosition, avgTimePerFrame, vprm);
            return fieldIndex;
        }


        /// <summary>
        /// Computes the index of the field (starting from 0) corresponding to a given video position.
        /// Fields are enumerated starting from the bottom one. 
        /// </summary>
        /// <param name="videoPosition"></param>
        /// <param name="avgTimePerFrame"></param>
        /// <param name="vprm"></param>
        /// <returns></returns>
        public static long GetFieldIndex(long videoPosition, double avgTimePerFrame, VideoPositionRoundingMode vprm)
        {
            if (videoPosition == long.MinValue || videoPosition == long.MaxValue)
            {
                return videoPosition;
            }

            // None still has to produce an index here, so it is treated as closest field.
            if (vprm == VideoPositionRoundingMode.None)
            {
                vprm = VideoPositionRoundingMode.RoundToClosestField;
            }

            // Falls back to 0.04 s per frame, which is one frame at 25 fps.
            if (avgTimePerFrame <= 0.0)
            {
                avgTimePerFrame = TimeConversion.SecondsToReferenceTime(0.04);
            }

            long leftFI = 0L;
            if (vprm == VideoPositionRoundingMode.RoundToClosestFrame)
            {
                // The frame index is doubled so the result is always an even field index. Example:
                // 500000 / 400000 = 1.25, which gives frame 1 and field 2.
                leftFI = 2L * (long)System.Math.Round(videoPosition / avgTimePerFrame);
            }
            else if (vprm == VideoPositionRoundingMode.RoundToClosestField)
            {
                double fieldInterval = avgTimePerFrame / 2.0;
                // Math.Round uses banker's rounding, so an exact half goes to the even field.
                // Example: 500000 / 200000 = 2.5, which gives field 2.
                leftFI = (long)System.Math.Round(videoPosition / fieldInterval);
            }
            else if (vprm == VideoPositionRoundingMode.FloorFrame)
            {
                // The +1 makes a position one unit before a frame boundary count as that frame.
                // Example: 399999 gives 400000 / 400000 = 1, so field 2.
                leftFI = 2L * (long)System.Math.Floor((videoPosition + 1) / avgTimePerFrame);
            }
            else if (vprm == VideoPositionRoundingMode.CeilFrame)
            {
                // This always moves past the floored frame, even at an exact boundary. Example:
                // 400000 gives floor 1, so field 4, which is position 800000.
                leftFI = (2L * (long)System.Math.Floor((videoPosition + 1) / avgTimePerFrame)) + 2;
            }

            return leftFI;
        }

        /// <summary>
        /// Converts a given field index into the corresponding video position.
        /// Fields are enumerated starting from the bottom one. 
        /// </summary>
        /// <param name="fieldIndex"></param>
        /// <param name="frameRate"></param>
        /// <returns></returns>
        public static long GetVideoPositionFromFieldIndex(long fieldIndex, FrameRate frameRate)
        {
            if (fieldIndex == long.MinValue || fieldIndex == long.MaxValue)
            {
                return fieldIndex;
            }

            double avgTimePerFrame = frameRate.AverageTimePerFrame;
            long posVideo = GetVideoPositionFromFieldIndex(fieldIndex, avgTimePerFrame);
            return posVideo;
        }

        /// <summary>
        /// Converts a given field index into the corresponding video position.
        /// Fields are enumerated starting from the bottom one. 
        /// </summary>
        /// <param name="fieldIndex"></param>
        /// <param name="avgTimePerFrame"></param>
        /// <returns></returns>
        public static long GetVideoPositionFromFieldIndex(long fieldIndex, double avgTimePerFrame)
        {
            if (fieldIndex == long.MinValue || fieldIndex == long.MaxValue)
            {
                return fieldIndex;
            }

            if (avgTimePerFrame <= 0.0)
            {
                avgTimePerFrame = TimeConversion.SecondsToReferenceTime(0.04);
            }

            // Field positions are rounded to the nearest unit. Round trips through GetFieldIndex
            // rely on this.
            double fieldInterval = avgTimePerFrame / 2.0;
            double posVideoD = fieldIndex * fieldInterval;
            long posVideo = (long)System.Math.Round(posVideoD);

            return posVideo;
        }

    }

    public class VideoPositionHelper: VideoPositionHelperBase
    {

        const long FACTOR = 4;

        
        public static long GetAverageTimePerFrameRoundedAsLong(IPresenterItemSection section)
        {
            long atpf = (long)System.Math.Round(GetAverageTimePerFrame(section));
            return atpf;
        }

        public static double GetAverageTimePerFrame(IPresenterItemSection section)
        {
            var frameRate = GetFrameRate(section);
            double averageTimePerFrame = frameRate.AverageTimePerFrame;
            return averageTimePerFrame;
        }

        /// <summary>
        /// Defaults to 25/1 when the section or its properties are missing or hold no positive
        /// rate.
        /// </summary>
        public static FrameRate GetFrameRate(IPresenterItemSection section)
        {
            var frameRate = new FrameRate(25, 1);

            if (section != null && section.MediaProperties != null)
            {
                if (section.MediaProperties.FrameRateNumerator > 0 && section.MediaProperties.FrameRateDenominator > 0)
                {
                    frameRate = new FrameRate(section.MediaProperties.FrameRateNumerator, section.MediaProperties.FrameRateDenominator);
                }
                else if (section.MediaProperties.AverageTimePerFrame > 0)
                {
                    // AverageTimePerFrame is in units of 1/10000000 s, so the rate is 10000000 /
                    // atpf. It is truncated to int.
                    frameRate = new FrameRate(10000000, (int)section.MediaProperties.AverageTimePerFrame);
                }
            }
            
            return frameRate;
        }


        /// <summary>
        /// Unlike the base overload, this returns the position unrounded when there are no media
        /// properties, rather than assuming 25 fps.
        /// </summary>
        public static long RoundVideoPosition(long videoPosition, IPresenterItemSection section, VideoPositionRoundingMode vprm)
        {
            if (vprm == VideoPositionRoundingMode.None)
            {
                return videoPosition;
            }

            if (section == null  ||  section.MediaProperties == null)
            {
                return videoPosition;
            }

            var frameRate = GetFrameRate(section);
            long newVideoPosition = RoundVideoPosition(videoPosition, frameRate, vprm);
            return newVideoPosition;
        }


        /// <summary>
        /// Converts a given field index into the corresponding video position.
        /// Fields are enumerated starting from the bottom one. 
        /// </summary>
        /// <param name="fieldIndex"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public static long GetVideoPositionFromFieldIndex(long fieldIndex, IPresenterItemSection section)
        {
            if (fieldIndex == long.MinValue || fieldIndex == long.MaxValue)
            {
                return fieldIndex;
            }

            double avgTimePerFrame = GetAverageTimePerFrame(section);
            long posVideo = GetVideoPositionFromFieldIndex(fieldIndex, avgTimePerFrame);
            return posVideo;
        }

        /// <summary>
        /// Computes the index of the field (starting from 0) corresponding to a given video position.
        /// Fields are enumerated starting from the bottom one. 
        /// </summary>
        /// <param name="videoPosition"></param>
        /// <param name="section"></param>
        /// <param name="vprm"></param>
        /// <returns></returns>
        public static long GetFieldIndex(long videoPosition, IPresenterItemSection section, VideoPositionRoundingMode vprm)
        {
            if (videoPosition == long.MinValue || videoPosition == long.MaxValue)
            {
                return videoPosition;
            }

            double avgTimePerFrame = GetAverageTimePerFrame(section);

            long fieldIndex = GetFieldIndex(videoPosition, avgTimePerFrame, vprm);
            return fieldIndex;
        }


        /// <summary>
        /// Rounds a given video position to the closest frame position or field position.
        /// This is useful to ensure that the timing between a media stream (video/audio/PCM) 
        /// and a presentation stream (overlay) on a same timing stream is perfectly accurate.
        /// </summary>
        /// <param name="videoPosition">The video position to round.</param>
        /// <param name="frameRate">The frame rate of the video file.</param>
        /// <param name="vprm">The rounding mode.</param>
        /// <returns></returns>
        public static long RoundVideoPosition(long videoPosition, FrameRate frameRate, VideoPositionRoundingMode vprm)
        {
            if (videoPosition == long.MinValue || videoPosition == long.MaxValue)
            {
                return videoPosition;
            }

            double averageTimePerFrame = frameRate.AverageTimePerFrame;

            double vpDouble = RoundVideoPositionDouble(videoPosition, averageTimePerFrame, vprm);
            long roundedPos = (long)System.Math.Round(vpDouble);

            return roundedPos;
        }
    }
}

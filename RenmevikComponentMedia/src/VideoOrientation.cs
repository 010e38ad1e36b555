using System.Windows;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The rotation of a video. A transformed size is the size rotated like the video: for 90
    /// degrees (w, h) becomes (-h, w), for 180 (-w, -h), for 270 (h, -w), so the signs of a
    /// transformed size tell the rotation back (GetVideoOrientationFromTransformedSize) and its
    /// absolute values give the displayed size.
    /// </summary>
    public class VideoOrientation
    {
        private VideoOrientationEnum m_videoOrientation;

        public VideoOrientation(VideoOrientationEnum videoOrientation)
        {
            m_videoOrientation = videoOrientation;
        }

        /// <summary>
        /// From a rotation in degrees, as the drawing model's nodes store it.
        /// </summary>
        public VideoOrientation(int rotation)
            : this(GetVideoOrientation(rotation))
        {
        }

        public VideoOrientationEnum Value
        {
            get { return m_videoOrientation; }
        }

        /// <summary>
        /// A rotation in degrees (any multiple of 90, negative ones too) as an orientation;
        /// other angles give VideoOrientationNone.
        /// </summary>
        public static VideoOrientationEnum GetVideoOrientation(int rotation)
        {
            int r = ((rotation % 360) + 360) % 360;
            switch (r)
            {
                case 0: return VideoOrientationEnum.Normal;
                case 90: return VideoOrientationEnum.Rotated90;
                case 180: return VideoOrientationEnum.Rotated180;
                case 270: return VideoOrientationEnum.Rotated270;
                default: return VideoOrientationEnum.VideoOrientationNone;
            }
        }

        public static VideoOrientationEnum GetVideoOrientationFromTransformedSize(double width, double height)
        {
            if (width >= 0)
            {
                return height >= 0 ? VideoOrientationEnum.Normal : VideoOrientationEnum.Rotated270;
            }
            return height >= 0 ? VideoOrientationEnum.Rotated90 : VideoOrientationEnum.Rotated180;
        }

        /// <summary>
        /// The orientation as the drawing model's video nodes store it (degrees, 0 when unknown).
        /// </summary>
        public static int Convert(VideoOrientationEnum videoOrientation)
        {
            return videoOrientation == VideoOrientationEnum.VideoOrientationNone ? 0 : (int)videoOrientation;
        }

        public static VideoOrientationEnum Convert(int videoOrientation)
        {
            return GetVideoOrientation(videoOrientation);
        }

        public Point GetTransformedSize(Size size)
        {
            switch (m_videoOrientation)
            {
                case VideoOrientationEnum.Rotated90: return new Point(-size.Height, size.Width);
                case VideoOrientationEnum.Rotated180: return new Point(-size.Width, -size.Height);
                case VideoOrientationEnum.Rotated270: return new Point(size.Height, -size.Width);
                default: return new Point(size.Width, size.Height);
            }
        }

        /// <summary>
        /// A quarter turn swaps the pixel's sides, so the pixel aspect ratio is inverted.
        /// </summary>
        public double GetTransformedAspectRatio(double pixelAspectRatio)
        {
            if ((m_videoOrientation == VideoOrientationEnum.Rotated90 || m_videoOrientation == VideoOrientationEnum.Rotated270) && pixelAspectRatio != 0.0)
            {
                return 1.0 / pixelAspectRatio;
            }
            return pixelAspectRatio;
        }
    }
}

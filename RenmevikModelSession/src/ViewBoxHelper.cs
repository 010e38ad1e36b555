using Renmevik.Library.Base;
using Renmevik.Math;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The drawing view box of a video: 100 units wide and as high as the video's displayed aspect
    /// gives (pixel aspect ratio applied). A video without a size gets the 16:9 box.
    /// </summary>
    public static class ViewBoxHelper
    {
        public const double ViewBoxWidth = 100;

        public static Rect2 ComputeViewBoxFromMediaProperties(MediaProperties mediaProperties)
        {
            if (mediaProperties == null || mediaProperties.Width <= 0 || mediaProperties.Height <= 0)
                return new Rect2(0, 0, ViewBoxWidth, ViewBoxWidth * 9 / 16.0);

            double pixelAspectRatio = mediaProperties.PixelAspectRatio > 0 ? mediaProperties.PixelAspectRatio : 1.0;
            double displayWidth = mediaProperties.Width * pixelAspectRatio;
            return new Rect2(0, 0, ViewBoxWidth, ViewBoxWidth * mediaProperties.Height / displayWidth);
        }
    }
}

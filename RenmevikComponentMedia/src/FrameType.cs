using Renmevik.Library.Base;

namespace Renmevik.Component.Media
{
    public static class FrameType
    {
        /// <summary>
        /// The frame type of a media descriptor whose player works it out from the media itself.
        /// </summary>
        public const int Automatic = (int)MediaProperties.FrameTypeKind.Undefined;

        /// <summary>
        /// Unknown values map to Undefined.
        /// </summary>
        public static MediaProperties.FrameTypeKind Convert(FrameTypeEnum ft)
        {
            if (ft == FrameTypeEnum.Undefined)
            {
                return MediaProperties.FrameTypeKind.Undefined;
            }

            if (ft == FrameTypeEnum.Progressive)
            {
                return MediaProperties.FrameTypeKind.Progressive;
            }

            if (ft == FrameTypeEnum.Interlaced)
            {
                return MediaProperties.FrameTypeKind.Interlaced;
            }

            return MediaProperties.FrameTypeKind.Undefined;
        }

    }
}

/*
 * Video profile settings: frame size, aspect, pixel aspect ratio, frame rate, bitrate in kbps, key
 * frame interval, format and frame type.
 */
using System.Windows;

namespace Renmevik.Component.Media
{
    public interface IVideoEncodingProfile : IEncodingProfile
    {
        Size VideoSize { get; set; }
        Size VideoAspect { get; set; }
        double PixelAspectRatio { get; set; }
        FrameRate FrameRate { get; set; }
        int VideoKbps { get; set; }
        int KeyFrameInterval { get; set; }
        VideoFormatType VideoFormatType { get; set; }
        FrameTypeEnum FrameType { get; set; }
    }
}

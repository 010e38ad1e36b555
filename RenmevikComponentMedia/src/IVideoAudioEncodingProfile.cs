
/*
 * Joins the video and audio profile contracts into one type.
 */
namespace Renmevik.Component.Media
{
    public interface IVideoAudioEncodingProfile : IVideoEncodingProfile, IAudioEncodingProfile
    {
    }
}

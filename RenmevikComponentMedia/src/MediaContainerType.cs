
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The file container of an encoding profile. Mp4 and AVC_in_MP4 are other names of MP4.
    /// </summary>
    public enum MediaContainerType
    {
        NONE = 0,
        AVI,
        BMP,
        CAF,
        JPG,
        M4A,
        MOV,
        MP3,
        MP4,
        MPG,
        WAV,
        Mp4 = MP4,
        AVC_in_MP4 = MP4,
    }
}


/*
 * Adds audio sampling rate, bitrate in kbps, channel count and format to an encoding profile.
 */
namespace Renmevik.Component.Media
{
    public interface IAudioEncodingProfile : IEncodingProfile
    {
        int AudioSamplingRate { get; set; }
        int AudioKbps { get; set; }
        int AudioChannelCount { get; set; }
        AudioFormatType AudioFormatType { get; set; }
    }
}

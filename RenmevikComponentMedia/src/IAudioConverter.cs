
namespace Renmevik.Component.Media
{
    /// <summary>
    /// A media converter for audio.
    /// </summary>
    public interface IAudioConverter : IMediaConverter
    {
    }
}


namespace Renmevik.Component.Media
{
    /// <summary>
    /// A media converter for video.
    /// </summary>
    public interface IVideoConverter : IMediaConverter
    {
    }
}

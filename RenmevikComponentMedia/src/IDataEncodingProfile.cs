
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The profile of a data (sensor) stream recorded beside the video.
    /// </summary>
    public interface IDataEncodingProfile : IEncodingProfile
    {
    }
}

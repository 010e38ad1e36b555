
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Options that the file writer of a conversion reads beside the encoding profile.
    /// </summary>
    public interface IEncodingOptions
    {
    }
}

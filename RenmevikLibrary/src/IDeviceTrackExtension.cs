namespace Renmevik.Library
{
    /// <summary>
    /// The live object behind a device track of a non-video kind (for example a data source or
    /// an image resource); the track's Kind says which.
    /// </summary>
    public interface IDeviceTrackExtension
    {
    }
}


namespace Renmevik.Component.Media
{
    /// <summary>
    /// The configuration of a data source device, read from its template's XML.
    /// </summary>
    public interface IDataSourceDeviceConfiguration
    {
    }
}

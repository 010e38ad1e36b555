using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A data capture template: a device model's configuration and drawing.
    /// </summary>
    public interface IDataCaptureTemplate
    {
        string Id { get; }
        DataDeviceModel DeviceModel { get; }
        string DeviceModelName { get; }
        string Title { get; }
        string Description { get; }
        bool IsDefault { get; }
        Version Version { get; }
        bool CanDelete { get; }
        IDataSourceDeviceProxyConfiguration DataSourceDeviceProxyConfiguration { get; }
        void Delete();
    }
}

using System.ComponentModel;
using Renmevik.Model.Data;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A data (sensor) device as the recorder sees it.
    /// </summary>
    public interface IDataSourceDeviceProxy : INotifyPropertyChanged
    {
        IClock Clock { get; set; }
        DataSourceInfo DataSourceInfo { get; }
        event DataChangedHandler DataChanged;
    }
}

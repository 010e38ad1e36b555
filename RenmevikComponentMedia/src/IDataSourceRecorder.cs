using Renmevik.Model.Data;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Records the values of a data source device into a data source manager.
    /// </summary>
    public interface IDataSourceRecorder
    {
        IDataSourceManager DataSourceManager { get; set; }
        IDataSourceDeviceProxy DataSourceDevice { get; set; }
        void Run();
        void Stop();
        bool IsRunning { get; }
    }
}

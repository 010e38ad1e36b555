using System;
using Renmevik.Library;
using Renmevik.Model.Data;

namespace Renmevik.Model.LibraryExtension
{
    /// <summary>
    /// What a device track of the data source kind holds: a data source of the scene, and the
    /// media folder of the scene it belongs to.
    /// </summary>
    public class DataSourceWrapper : IDeviceTrackExtension
    {
        /// <summary>
        /// The device track kind of data sources.
        /// </summary>
        public static readonly Guid sKind = new Guid("8b3e61d2-4c7a-4f19-b2d5-6a0e9c3f7d12");

        public string MediaRootDir { get; set; }

        public IDataSource DataSource { get; set; }
    }
}

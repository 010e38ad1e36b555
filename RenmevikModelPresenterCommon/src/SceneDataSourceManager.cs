using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Data;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// The data sources of a scene, each held by a device track of the data source kind (a
    /// DataSourceWrapper): those the scene has when the manager is made, and those added through
    /// it. A source is found by the tag of its DataSourceInfo, a stream by its own tag.
    /// </summary>
    public class SceneDataSourceManager : BindableObject, IDataSourceManager
    {
        protected IPresenterItemScene m_presenterItemScene;
        protected List<DataSourceWrapper> m_dataSourceWrappers;
        private readonly Dictionary<string, DataSourceWrapper> m_wrappersByTag = new Dictionary<string, DataSourceWrapper>();

        public SceneDataSourceManager(IPresenterItemScene scene)
        {
            m_presenterItemScene = scene;
            m_dataSourceWrappers = scene.DeviceTrackList == null
                ? new List<DataSourceWrapper>()
                : scene.DeviceTrackList.Select(track => track.Extension).OfType<DataSourceWrapper>().Where(w => w.DataSource != null).ToList();
            foreach (DataSourceWrapper dsw in m_dataSourceWrappers)
            {
                RegisterDataSourceWrapper(dsw);
            }
        }

        /// <summary>
        /// Set when a data source was added or removed since the manager was made.
        /// </summary>
        public bool IsDirty { get; private set; }

        public IList<DataSourceInfo> DataSourceInfos
        {
            get { return m_dataSourceWrappers.Select(w => w.DataSource.DataSourceInfo).ToList(); }
        }

        public bool ContainsDataSource(string tag)
        {
            return m_wrappersByTag.ContainsKey(tag);
        }

        public IDataSource GetDataSource(string tag)
        {
            DataSourceWrapper dsw;
            return m_wrappersByTag.TryGetValue(tag, out dsw) ? dsw.DataSource : null;
        }

        public IDataSource CreateDataSource(DataSourceInfo dataSourceInfo)
        {
            IDataSource dataSource = new DataSource(dataSourceInfo);
            AddDataSource(dataSource);
            return dataSource;
        }

        /// <summary>
        /// Adds the source in a new device track of the scene.
        /// </summary>
        public virtual void AddDataSource(IDataSource dataSource)
        {
            DataSourceWrapper dsw = new DataSourceWrapper() { MediaRootDir = m_presenterItemScene.MediaRootDir, DataSource = dataSource };
            m_presenterItemScene.DeviceTrackList.Add(new DeviceTrack() { Kind = DataSourceWrapper.sKind, Extension = dsw });
            m_dataSourceWrappers.Add(dsw);
            RegisterDataSourceWrapper(dsw);
            MarkDirty();
            RaisePropertyChanged("DataSourceInfos");
        }

        public void RemoveDataSource(IDataSource dataSource)
        {
            DataSourceWrapper dsw = m_dataSourceWrappers.FirstOrDefault(w => w.DataSource == dataSource);
            if (dsw != null)
            {
                RemoveDataSource(dsw);
            }
        }

        public IDataStream GetDataStreamFromTag(string tag)
        {
            return m_dataSourceWrappers.Select(w => w.DataSource.GetDataStream(tag)).FirstOrDefault(s => s != null);
        }

        /// <summary>
        /// Shifts the samples of every source; this ends a recording, so each source with data
        /// then has its data written (OnDataSourceWrapperDataWritten, with no file yet).
        /// </summary>
        public void ShiftSampleTimes(long offset)
        {
            foreach (DataSourceWrapper dsw in m_dataSourceWrappers.ToList())
            {
                dsw.DataSource.ShiftSampleTimes(offset);
                if (dsw.DataSource.HasData)
                {
                    OnDataSourceWrapperDataWritten(dsw, null);
                }
            }
        }

        /// <summary>
        /// Called when a source's recorded data is final; filePath names the file it is in, null
        /// when it has not been written to one.
        /// </summary>
        protected virtual void OnDataSourceWrapperDataWritten(DataSourceWrapper dsw, string filePath)
        {
        }

        /// <summary>
        /// Takes the source's device track out of the scene.
        /// </summary>
        protected virtual void RemoveDataSource(DataSourceWrapper dsw)
        {
            m_presenterItemScene.DeviceTrackList.RemoveAll(track => track.Extension == dsw);
            if (m_dataSourceWrappers.Remove(dsw))
            {
                UnregisterDataSourceWrapper(dsw);
                RaisePropertyChanged("DataSourceInfos");
            }
            MarkDirty();
        }

        protected void RegisterDataSourceWrapper(DataSourceWrapper dsw)
        {
            m_wrappersByTag[dsw.DataSource.DataSourceInfo.Tag] = dsw;
        }

        protected void UnregisterDataSourceWrapper(DataSourceWrapper dsw)
        {
            string tag = dsw.DataSource.DataSourceInfo.Tag;
            DataSourceWrapper registered;
            if (m_wrappersByTag.TryGetValue(tag, out registered) && registered == dsw)
            {
                m_wrappersByTag.Remove(tag);
            }
        }

        protected void MarkDirty()
        {
            IsDirty = true;
        }
    }
}

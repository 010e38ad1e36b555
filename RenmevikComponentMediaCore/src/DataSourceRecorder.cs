using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Data;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Class that manages data source recording
    /// </summary>
    public class DataSourceRecorder : IDataSourceRecorder
    {
        #region IDataSourceRecorder implementation

        public DataSourceRecorder()
        {
        }

        /// <summary>
        /// The DataSourceRecorder manager receiving the data, cannot be null
        /// </summary>
        public IDataSourceManager DataSourceManager
        {
            get { return m_dataSourceManager; }
            set
            {
                if (m_dataSourceManager == value)
                    return;

                // Stopping first detaches from the device. CloseDataSource then removes the live
                // source from the old manager if it holds no data.
                Stop();
                CloseDataSource();

                m_dataSourceManager = value;

                TryCreateDataSource();
            }
        }

        /// <summary>
        /// The Device Proxy to record from, can be null
        /// </summary>
        public IDataSourceDeviceProxy DataSourceDevice
        {
            get { return m_dataSourceDevice; }
            set
            {
                if (m_dataSourceDevice == value)
                    return;

                // The live source is not closed here. TryCreateDataSource replaces it, and the new
                // source records only after Run.
                Stop();

                if (m_dataSourceDevice != null)
                    m_dataSourceDevice.PropertyChanged -= OnDataSourceDevicePropertyChanged;

                m_dataSourceDevice = value;

                if (m_dataSourceDevice != null)
                    m_dataSourceDevice.PropertyChanged += OnDataSourceDevicePropertyChanged;

                TryCreateDataSource();
            }
        }

        public void Run()
        {
            if (IsRunning)
                return;

            if (m_dataSourceDevice == null ||
                m_dataSourceManager == null)
                throw new InvalidOperationException("DataSourceRecorder: cannot start recording as it is not properly configured");

            // This subscription is made only here. The IsRunning check above prevents subscribing
            // twice.
            m_dataSourceDevice.DataChanged += OnDataSourceDeviceDataChanged;

            if (m_liveDataSource != null)
                m_liveDataSource.IsRecording = true;

            IsRunning = true;
        }

        public void Stop()
        {
            if (m_dataSourceDevice != null)
                m_dataSourceDevice.DataChanged -= OnDataSourceDeviceDataChanged;

            if (m_liveDataSource != null)
                m_liveDataSource.IsRecording = false;

            IsRunning = false;
        }

        public bool IsRunning { get; private set; }

        #endregion

        #region Private methods

        private void OnDataSourceDeviceDataChanged(string streamTag, long timestamp, IDataValue value, bool isLastValue)
        {
            if (m_dataSourceManager == null)
            {
                // Data arriving with no manager set is logged and dropped rather than thrown.
                Logger.LogWarning("DataRecorder: data received from device but no data source manager connected");
                return;
            }

            IDataStream dataStream = m_dataSourceManager.GetDataStreamFromTag(streamTag);

            // the data has been sent to the stream with a wrong stream identity
            // are we not connected to the right stream manager?
            if (dataStream == null)
            {
                Logger.LogWarning("DataRecorder: data received from device but no corresponding to advertized DataSourceInfo");
                return;
            }

            // if the data stream is typed and received value has the wrong type, return
            if (dataStream.DataType != value.ValueType)
            {
                Logger.LogWarning("DataRecorder: data received from device but with wrong data type");
                return;
            }

            dataStream.AddDataValue(timestamp, value);

            // The last value of a burst freezes the stream after its timestamp.
            if (isLastValue)
                dataStream.FreezeAfter(timestamp);
        }

        private void OnDataSourceDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new DataSourceInfo from the device rebuilds the live source for the new tag.
            if (BindableObject.IsProperty(sender, e, "DataSourceInfo"))
                TryCreateDataSource();
        }

        protected void TryCreateDataSource()
        {
            if (m_dataSourceDevice == null ||
                m_dataSourceManager == null)
                return;

            // The previous live source is removed before the new one is looked up if it holds no
            // data. A source holding data stays, so a same-tag lookup reuses it.
            if (m_liveDataSource != null && !m_liveDataSource.HasData)
                m_dataSourceManager.RemoveDataSource(m_liveDataSource);

            DataSourceInfo info = m_dataSourceDevice.DataSourceInfo;
            // When a source with this tag already exists, it is reused so recording continues into
            // it.
            if (m_dataSourceManager.ContainsDataSource(info.Tag))
            {
                // this data source already exists, perhaps we just switched device and
                // are continuing on the recorded data source
                m_liveDataSource = m_dataSourceManager.GetDataSource(info.Tag);
            }
            else
            {
                m_liveDataSource = m_dataSourceManager.CreateDataSource(info);
            }

            if (IsRunning && m_liveDataSource != null)
                m_liveDataSource.IsRecording = true;
        }

        protected void CloseDataSource()
        {
            if (m_liveDataSource == null)
                return;

            // Recording must stop before the empty source is removed, so no value reaches a
            // removed source.
            Stop();

            // if we don't actually have any data in the source, remove it from the manager
            if (!m_liveDataSource.HasData)
                m_dataSourceManager.RemoveDataSource(m_liveDataSource);

            m_liveDataSource = null;
        }

        #endregion

        private IDataSourceManager m_dataSourceManager;
        private IDataSourceDeviceProxy m_dataSourceDevice;
        private IDataSource m_liveDataSource;
    }
}

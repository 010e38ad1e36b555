using System;
using System.Collections.Generic;
using System.IO;
using Renmevik.Common;
using Renmevik.Library;
using Renmevik.Library.Base;
using Renmevik.Model.Data;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
	/// <summary>
	/// Attaches data sources to a scene, each backed by its own device track.
	/// </summary>
	public class SceneDataSourceManager : PresenterCommon.SceneDataSourceManager
	{
		public SceneDataSourceManager(IPresenterItemScene scene)
			: base(scene)
		{
		}

		public override void AddDataSource(Data.IDataSource dataSource)
		{
			// create a tx device track
			IDeviceTrack deviceTrack = TxManager.Instance.LibrarySession.Factory.CreateDeviceTrack(DataSourceWrapper.sKind);

			// build the list of media according the associated medias

			LayoutDeviceTrack(deviceTrack);

			// then create our concrete wrapper 
			DataSourceWrapper dsw = deviceTrack.Extension as DataSourceWrapper;
			// Assumes the new track's extension is a DataSourceWrapper; otherwise this throws.
			dsw.MediaRootDir = m_presenterItemScene.MediaRootDir;
			dsw.DataSource = dataSource;

			// The track must join the scene before the wrapper is registered so both stay in step.
			m_presenterItemScene.DeviceTrackList.Add(deviceTrack as Library.Base.DeviceTrack);

			m_dataSourceWrappers.Add(dsw);
			base.RegisterDataSourceWrapper(dsw);
			MarkDirty();
			RaisePropertyChanged("DataSourceInfos");
		}

		/// <summary>
		/// Writes the data source to a CSV in the scene media folder and attaches it to the parent
		/// match.
		/// </summary>
		protected override void OnDataSourceWrapperDataWritten(DataSourceWrapper dsw, string filePath)
		{
			if (dsw == null || m_presenterItemScene == null)
			{
				return;
			}

			if (dsw.DataSource == null)
			{
				return;
			}

			//save the data source to disk in the scene's media directory
			try
			{
				const string extension = ".csv";

				// Example: tag "hr" in scene 12 gives "hr_scene12.csv"; a second write replaces
				// the same file.
				string fileName = dsw.DataSource.DataSourceInfo.Tag + "_scene" + m_presenterItemScene.ReferenceId.ToString() + extension;

				string absoluteFilePath = Path.Combine(m_presenterItemScene.MediaRootDir, fileName);

				using (StreamWriter fileWriter = new StreamWriter(absoluteFilePath))
				{
					var csvWriter = new Common.CsvWriter(fileWriter);
					dsw.DataSource.WriteData(csvWriter);
					fileWriter.Close();
				}

				//add the file to the list of attached files, to be synchronized afterwards with the web server
				var parentMatch = m_presenterItemScene.ParentMatch;
				var attachedFileInfo = new FileInfo(absoluteFilePath);
				parentMatch.AddAttachedFile(attachedFileInfo);
			}
			catch
			{
				// Any write or attach failure is swallowed; the scene keeps the data source
				// without an attached file.
				return;
			}
		}

		protected override void RemoveDataSource(DataSourceWrapper dsw)
		{
			Library.Base.DeviceTrackList devTrackList = m_presenterItemScene.DeviceTrackList;

			//try to remove the device track in the scene
			foreach (var devTrack in devTrackList)
			{
				if (devTrack.Extension == dsw as IDeviceTrackExtension)
				{
					devTrackList.Remove(devTrack);
					// Break is required: removing from the list while continuing to enumerate it
					// would throw.
					break;
				}
			}

			//remove the data source from the list if it contains it
			if (m_dataSourceWrappers.Contains(dsw))
			{
				m_dataSourceWrappers.Remove(dsw);

				base.UnregisterDataSourceWrapper(dsw);
				RaisePropertyChanged("DataSourceInfos");
			}
			// Marked dirty even when the wrapper was not tracked, since a device track may have
			// been removed.
			MarkDirty();
		}

		/// <summary>
		/// Guarantees the track has one trimmed media whose media is registered in the parent
		/// match.
		/// </summary>
		private void LayoutDeviceTrack(Library.IDeviceTrack deviceTrack)
		{
			//create default tx objects
			if (deviceTrack.MediaList.Count == 0)
			{
				deviceTrack.MediaList.Add(TxManager.Instance.LibrarySession.Factory.CreateTrimmedMedia());
			}

			if (deviceTrack.MediaList[0].Media == null)
			{
				Media media = TxManager.Instance.LibrarySession.Factory.CreateMedia();
				// Throws if the scene parent is not a PIMatch.
				PIMatch parent = m_presenterItemScene.Parent as PIMatch;
				parent.Match.Medias.Add(media);
				deviceTrack.MediaList[0].Media = media;
			}
		}
	}
}

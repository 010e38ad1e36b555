using System;
using System.Collections.Generic;

using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.Library;
using Renmevik.Library.Base;
using Renmevik.Model.LibraryExtension;

namespace Renmevik.Model.LocalPresenter
{
	/// <summary>
	/// Attaches image resources to a scene, each backed by its own device track.
	/// </summary>
	public class SceneImageResourceManager : PresenterCommon.SceneImageResourceManager
	{
		public SceneImageResourceManager(IPresenterItemScene scene)
			: base(scene)
		{
		}

		public override void AddImageResource(IImageResource imageResource)
		{

			// Resource ids must be unique within the scene; a duplicate throws before any track is
			// created.
			if (m_imageResourceWrappers.FindIndex((x) => { return x.ImageResource.Id == imageResource.Id; }) != -1)
			{
				throw new ArgumentException(string.Format("id {0} already exists in ImageResourceManager", imageResource.Id));
			}

			// create a tx device track
			IDeviceTrack deviceTrack = TxManager.Instance.LibrarySession.Factory.CreateDeviceTrack(ImageResourceWrapper.sKind);

			// build the list of media according the associated medias
			LayoutDeviceTrack(deviceTrack);

			// then create our concrete wrapper 
			ImageResourceWrapper irw = deviceTrack.Extension as ImageResourceWrapper;
			// Assumes the track extension is an ImageResourceWrapper; otherwise this throws.
			irw.MediaRootDir = m_presenterItemScene.MediaRootDir;
			irw.ImageResource = imageResource;

			m_presenterItemScene.DeviceTrackList.Add(deviceTrack as Library.Base.DeviceTrack);

			m_imageResourceWrappers.Add(irw);

			// Unlike data sources, adding an image does not mark the scene dirty.
			RaisePropertyChanged("ImageResources");
		}

		protected override void RemoveImageResource(ImageResourceWrapper irw)
		{
			Library.Base.DeviceTrackList devTrackList = m_presenterItemScene.DeviceTrackList;

			//remove the device track in the scene
			foreach (var devTrack in devTrackList)
			{
				if (devTrack.Extension == irw as IDeviceTrackExtension)
				{
					// Break is required: removing during enumeration would otherwise throw on the
					// next step.
					devTrackList.Remove(devTrack);
					break;
				}
			}

			//remove the image resource from the list if it contains it
			if (m_imageResourceWrappers.Contains(irw))
			{
				m_imageResourceWrappers.Remove(irw);
			}

			//remove the association with the image resource and the image resource wrapper
			irw.ImageResource = null;
		}

		/// <summary>
		/// Same layout rule as for data sources: one trimmed media backed by a media owned by the
		/// parent match.
		/// </summary>
		private void LayoutDeviceTrack(IDeviceTrack deviceTrack)
		{
			//create default tx objects
			if (deviceTrack.MediaList.Count == 0)
			{
				deviceTrack.MediaList.Add(TxManager.Instance.LibrarySession.Factory.CreateTrimmedMedia());
			}

			if (deviceTrack.MediaList[0].Media == null)
			{
				Media media = TxManager.Instance.LibrarySession.Factory.CreateMedia();
				PIMatch parent = m_presenterItemScene.Parent as PIMatch;
				parent.Match.Medias.Add(media);
				deviceTrack.MediaList[0].Media = media;
			}
		}
	}
}

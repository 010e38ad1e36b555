/*
 * Creates a thumbnail file for a presenter item. It picks the scene that owns the item's media,
 * asks the image creator to render a frame from that media into DestPath, and on success records
 * the path on the item. Disposing it also disposes the image creator.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.MediaCore
{
	public class PresenterItemThumbnailCreator : DisposableObject, IPresenterItemThumbnailCreator
	{
		private IImageCreator m_imageCreator;

		public PresenterItemThumbnailCreator(IImageCreator imageCreator)
		{
			m_imageCreator = imageCreator;
		}

		protected override void DisposeDerived()
		{
			if (m_imageCreator != null)
			{
				m_imageCreator.Dispose();
				m_imageCreator = null;
			}
		}

		public void CreateThumbnail(IPresenterItem presenterItem, ThumbnailDescriptor thumbnailDescriptor)
		{
			IPresenterItemScene presenterItemScene = null;

			// A match uses its first scene, if it has one, and a scene uses itself. A segment,
			// checked afterwards, uses its parent scene and overrides any earlier choice.
			var presenterItemMatch = presenterItem as IPresenterItemMatch;
			if (presenterItemMatch != null)
			{
				if (presenterItemMatch.SceneList.Count > 0)
				{
					presenterItemScene = presenterItemMatch.SceneList[0];
				}
			}
			else
			{
				var sceneItem = presenterItem as IPresenterItemScene;
				if (sceneItem != null)
				{
					presenterItemScene = sceneItem;
				}
			}

			var segmentItem = presenterItem as IPresenterItemSegment;
			if (segmentItem != null)
			{
				presenterItemScene = segmentItem.Parent as IPresenterItemScene;
			}

			if (presenterItemScene != null)
			{
				// MediaPath is preferred; PreviewPath is used when MediaPath is null or empty.
				var uri = !string.IsNullOrEmpty(presenterItemScene.MediaPath) ? new Uri(presenterItemScene.MediaPath) : new Uri(presenterItemScene.PreviewPath);

				if (uri!= null)
				{
					// Frame rate and orientation come from the scene's media properties even when
					// the preview path is used.
					var frameRate = new FrameRate(presenterItemScene.MediaProperties);
					var videoOrientation = VideoOrientation.GetVideoOrientationFromTransformedSize(presenterItemScene.MediaProperties.Width, presenterItemScene.MediaProperties.Height);
					
					var ok = m_imageCreator.CreateFileImage(uri, frameRate, videoOrientation, thumbnailDescriptor);

					// Only the item passed in is updated: a match gets the path directly, while a
					// scene or a segment gets it at index 0.
					if (ok)
					{
						var presenterItemMatchLocal = presenterItem as IPresenterItemMatch;
						if (presenterItemMatchLocal != null)
						{
							presenterItemMatchLocal.SetThumbnail(thumbnailDescriptor.DestPath);
						}
						else 
						{
							var presenterItemSceneLocal = presenterItem as IPresenterItemScene;
							if (presenterItemSceneLocal != null)
							{
								presenterItemScene.SetThumbnail(0, thumbnailDescriptor.DestPath);
							}
						}

						var segmentItemLocal = presenterItem as IPresenterItemSegment;
						if (segmentItemLocal != null)
						{
							segmentItemLocal.SetThumbnail(0, thumbnailDescriptor.DestPath);
						}
					}
				}
			}
			return;
		}
	}
}

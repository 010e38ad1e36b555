using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// The image resources of a scene, each held by a device track of the image resource kind
    /// (an ImageResourceWrapper): those the scene has when the manager is made, and those added
    /// through it. Ids are unique in the scene.
    /// </summary>
    public class SceneImageResourceManager : BindableObject, IImageResourceManager
    {
        protected IPresenterItemScene m_presenterItemScene;
        protected List<ImageResourceWrapper> m_imageResourceWrappers;

        public SceneImageResourceManager(IPresenterItemScene scene)
        {
            m_presenterItemScene = scene;
            m_imageResourceWrappers = scene.DeviceTrackList == null
                ? new List<ImageResourceWrapper>()
                : scene.DeviceTrackList.Select(track => track.Extension).OfType<ImageResourceWrapper>().Where(w => w.ImageResource != null).ToList();
        }

        public IReadOnlyList<IImageResource> ImageResources
        {
            get { return m_imageResourceWrappers.Select(w => w.ImageResource).ToList(); }
        }

        public bool ContainsImageResource(IImageResource imageResource)
        {
            return m_imageResourceWrappers.Any(w => w.ImageResource == imageResource);
        }

        /// <summary>
        /// Adds the resource in a new device track of the scene; a resource whose id the scene
        /// has already is refused.
        /// </summary>
        public virtual void AddImageResource(IImageResource imageResource)
        {
            if (GetImageResource(imageResource.Id) != null)
            {
                throw new ArgumentException(string.Format("id {0} already exists in ImageResourceManager", imageResource.Id));
            }
            ImageResourceWrapper irw = new ImageResourceWrapper() { MediaRootDir = m_presenterItemScene.MediaRootDir, ImageResource = imageResource };
            m_presenterItemScene.DeviceTrackList.Add(new DeviceTrack() { Kind = ImageResourceWrapper.sKind, Extension = irw });
            m_imageResourceWrappers.Add(irw);
            RaisePropertyChanged("ImageResources");
        }

        public void RemoveImageResource(string id)
        {
            ImageResourceWrapper irw = m_imageResourceWrappers.FirstOrDefault(w => w.ImageResource.Id == id);
            if (irw != null)
            {
                RemoveImageResource(irw);
                RaisePropertyChanged("ImageResources");
            }
        }

        public void RemoveAll()
        {
            foreach (ImageResourceWrapper irw in m_imageResourceWrappers.ToList())
            {
                RemoveImageResource(irw);
            }
            RaisePropertyChanged("ImageResources");
        }

        public IImageResource GetImageResource(string id)
        {
            ImageResourceWrapper irw = m_imageResourceWrappers.FirstOrDefault(w => w.ImageResource != null && w.ImageResource.Id == id);
            return irw == null ? null : irw.ImageResource;
        }

        /// <summary>
        /// Takes the resource's device track out of the scene.
        /// </summary>
        protected virtual void RemoveImageResource(ImageResourceWrapper irw)
        {
            m_presenterItemScene.DeviceTrackList.RemoveAll(track => track.Extension == irw);
            m_imageResourceWrappers.Remove(irw);
            irw.ImageResource = null;
        }
    }
}

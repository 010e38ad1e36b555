/*
 * Keeps a list of image resources in which each Id appears once. It raises a PropertyChanged
 * notice for ImageResources after each successful add or removal and after every clear, so bound
 * views refresh.
 */
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
    public class ImageResourceManager : BindableObject, IImageResourceManager
    {
        #region IImageResourceManager Members

        public IReadOnlyList<IImageResource> ImageResources
        {
            // AsReadOnly returns a wrapper over the live list, so callers see later changes but
            // cannot modify the list through it.
            get { return m_imageResourceList.AsReadOnly(); }
        }

        public bool ContainsImageResource(IImageResource imageResource)
        {
            if (m_imageResourceList == null)
                return false;

            return m_imageResourceList.FindIndex(x => x.Id == imageResource.Id) != -1;
        }

        public void AddImageResource(IImageResource imageResource)
        {
            // Ids are compared with string equality. Adding a second resource with an id already
            // held throws instead of replacing the first.
            if (m_imageResourceList.FindIndex(x => x.Id == imageResource.Id) != -1)
                throw new System.ArgumentException(string.Format("id {0} already exists in ImageResourceManager", imageResource.Id));

            m_imageResourceList.Add(imageResource);

            RaisePropertyChanged("ImageResources");
        }

        public void RemoveImageResource(string id)
        {
            IImageResource imageResource = GetImageResource(id);
            // An unknown id is ignored and raises no change notice.
            if (imageResource == null)
                return;

            m_imageResourceList.Remove(imageResource);

            RaisePropertyChanged("ImageResources");
        }

        public void RemoveAll()
        {
            // The notice is raised even when the list was already empty.
            m_imageResourceList.Clear();

            RaisePropertyChanged("ImageResources");
        }

        public IImageResource GetImageResource(string id)
        {
            return m_imageResourceList.Find(x => x.Id == id);
        }

        #endregion

        private List<IImageResource> m_imageResourceList = new List<IImageResource>();
    }
}

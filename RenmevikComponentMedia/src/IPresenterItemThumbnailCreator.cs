using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Makes the thumbnail of a presenter item.
    /// </summary>
    public interface IPresenterItemThumbnailCreator : IDisposable
    {
        void CreateThumbnail(IPresenterItem presenterItem, ThumbnailDescriptor thumbnailDescriptor);
    }
}

using System;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Draws a drawing document (with its video frames) into an image, asynchronously.
    /// </summary>
    public interface IImageComposer : IDisposable
    {
        void CreateFileImageAsync(IDocument drawingDocument, ThumbnailDescriptor thumbnailDescriptor, CreateFileImageCompletedHandler completedHandler, ICreateFileImageClientObject clientObject);
        void CreateMemoryImageAsync(IDocument drawingDocument, ThumbnailDescriptor thumbnailDescriptor, CreateMemoryImageCompletedHandler completedHandler, ICreateMemoryImageClientObject clientObject);
    }
}

using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Resizes an image file into another, as its profile says.
    /// </summary>
    public interface IImageConverter : IDisposable
    {
        void ResizeImage(Uri inputPath, Uri outputPath, IImageEncodingProfile encodingProfile);
    }
}

using System;
using Renmevik.Library.Base;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Reads the properties of a media file.
    /// </summary>
    public interface IMediaPropertiesRetriever : IDisposable
    {
        MediaProperties GetMediaProperties(string path);
        FrameRate GetFrameRate(string path);
    }
}

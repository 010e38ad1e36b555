using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A decoded image (a thumbnail, a drawing) that can be written to a file.
    /// </summary>
    public interface IImage : IDisposable
    {
        bool WriteJPG(Uri path, double quality);
        bool WritePNG(Uri path);
    }
}

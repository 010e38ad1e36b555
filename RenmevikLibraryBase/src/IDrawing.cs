using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A drawing's image, locally and on the server.
    /// </summary>
    public interface IDrawing
    {
        Uri ImageUri { get; set; }
        Uri ImageUriRemote { get; set; }
    }
}

using Renmevik.Library.Base;

namespace Renmevik.Library
{
    /// <summary>
    /// A scene as the library session gives it: it knows its document directly.
    /// </summary>
    public interface IScene
    {
        IDocument Document { get; }
    }
}

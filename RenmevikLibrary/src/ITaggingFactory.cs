using Renmevik.Library.Base;

namespace Renmevik.Library
{
    /// <summary>
    /// Creates the tagging panel of a document.
    /// </summary>
    public interface ITaggingFactory
    {
        ITaggingPanel CreateTaggingPanel();
    }
}

using Renmevik.Library.Base;

namespace Renmevik.Library
{
    /// <summary>
    /// Creates a tagging panel of a given kind.
    /// </summary>
    public interface ITaggingFactory2
    {
        ITaggingPanel CreateTaggingPanel(TaggingTemplateKindEnum kind);
    }
}

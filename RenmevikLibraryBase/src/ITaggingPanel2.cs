namespace Renmevik.Library.Base
{
    /// <summary>
    /// A tagging panel that tells its kind.
    /// </summary>
    public interface ITaggingPanel2
    {
        TaggingTemplateKindEnum Kind { get; }
    }
}

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The kinds of tagging panel a document can hold.
    /// </summary>
    public enum TaggingTemplateKindEnum
    {
        eTagging = 0,
        eTaggingPro = 1
    }
}

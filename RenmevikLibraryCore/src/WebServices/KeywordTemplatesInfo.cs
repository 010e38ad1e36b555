namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The keyword template of one kind of content of a channel.
    /// </summary>
    public class KeywordTemplatesInfo
    {
        public KeywordTemplates KeywordTemplates { get; set; }
    }
}

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The keyword templates of a channel, one for each kind of content that its uploads are
    /// tagged at: documents (matches), scenes and segments.
    /// </summary>
    public class KeywordTemplatesUploaderInfo
    {
        public KeywordTemplatesInfo MatchKeywordTemplates { get; set; }
        public KeywordTemplatesInfo SceneKeywordTemplates { get; set; }
        public KeywordTemplatesInfo SegmentKeywordTemplate { get; set; }
    }
}

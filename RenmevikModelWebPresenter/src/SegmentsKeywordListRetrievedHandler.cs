using Renmevik.Library.Web;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The keyword lists of the segments asked for, each with its segment's id.
    /// </summary>
    public delegate void SegmentsKeywordListRetrievedHandler(object sender, KeywordListWithId[] keywordListWithIds);
}

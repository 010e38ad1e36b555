using System;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The keyword lists of the segments could not be retrieved.
    /// </summary>
    public delegate void SegmentsKeywordListRetrieverErrorHandler(object sender, Exception exception);
}

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Retrieves the data of one match: its scenes, segments and what goes with them.
    /// </summary>
    public interface IPresenterItemMatchDataRetriever
    {
        event MatchDataRetrieverFinishedHandler Finished;
        event MatchDataRetrieverErrorHandler Error;

        void RetrieveData(bool bExcludeAnnotationSegments, bool bCheckContentAccess);
    }
}

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Retrieves one match with its scenes and segments; reports through its Finished and Error
    /// events.
    /// </summary>
    public interface IPresenterItemMatchDataRetriever
    {
        event MatchDataRetrieverFinishedHandler Finished;
        event MatchDataRetrieverErrorHandler Error;

        void RetrieveData(bool bExcludeAnnotationSegments, bool bCheckContentAccess);
    }
}

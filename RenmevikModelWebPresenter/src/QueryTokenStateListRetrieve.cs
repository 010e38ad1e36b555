namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// State of a list page request: the index its page starts at, and the cache it was asked of
    /// (an answer to a request made before the cache was cleared is not cached).
    /// </summary>
    public class QueryTokenStateListRetrieve : QueryTokenState
    {
        public long? StartIndex { get; set; }

        public int CacheGeneration { get; set; }
    }
}

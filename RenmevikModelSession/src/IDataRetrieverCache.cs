namespace Renmevik.Model.Session
{
    /// <summary>
    /// A cache of retrieved data that a lister clears to force the next retrieval to the source.
    /// </summary>
    public interface IDataRetrieverCache
    {
        void ClearCache();
    }
}

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// State of a list page request whose items go to a pool (the channel asked from).
    /// </summary>
    public class QueryTokenStateListRetrievePool : QueryTokenStateListRetrieve
    {
        public long PoolId { get; set; }
    }
}

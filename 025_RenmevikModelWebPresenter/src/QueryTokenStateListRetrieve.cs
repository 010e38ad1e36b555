namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// State of a list page request: the index its page starts at.
    /// </summary>
    public class QueryTokenStateListRetrieve : QueryTokenState
    {
        public long? StartIndex { get; set; }
    }
}

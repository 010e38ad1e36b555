/*
 * Declares the content context: search state, an optional collection id, a start index, and a
 * settable preferred navigation tree index.
 */
using Renmevik.Library.Base;

namespace Renmevik.Library.Common
{
    public interface IContentContext : IContextBase
    {          
        SearchContext SearchContext { get; }
        bool DocumentIsTarget { get; }
        long? ContentCollectionId { get; }
        int ContentStartIndex { get; }
        short? PreferedNavigationTreeIndex { get; set; }
    }
}

using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// One keyword used on a channel's segments, as the server lists it: the keyword and the
    /// number of segments that carry it.
    /// </summary>
    public class KeywordManagerRawItem
    {
        public Keyword Keyword { get; set; }
        public int UseCount { get; set; }
    }
}

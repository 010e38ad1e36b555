using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// The keywords used to tag a channel's segments, most used first (then in keyword order).
    /// </summary>
    public class KeywordManager
    {
        private readonly List<KeywordManagerRawItem> m_items;

        public KeywordManager(KeywordManagerRawItem[] items)
        {
            m_items = (items ?? new KeywordManagerRawItem[0])
                .Where(item => item != null && item.Keyword != null)
                .OrderByDescending(item => item.UseCount)
                .ThenBy(item => item.Keyword)
                .ToList();
        }

        public IList<Keyword> Keywords
        {
            get { return m_items.Select(item => item.Keyword).ToList(); }
        }

        /// <summary>
        /// The number of segments carrying the keyword; 0 when none does.
        /// </summary>
        public int GetUseCount(Keyword keyword)
        {
            KeywordManagerRawItem item = m_items.FirstOrDefault(i => i.Keyword.CompareTo(keyword) == 0);
            return item == null ? 0 : item.UseCount;
        }
    }
}

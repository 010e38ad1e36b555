// Stand-in for the back-end's navigation trees: the named ways each channel offers to browse its
// content, level by level (the keyword whose sub-keywords group a level, where it is searched,
// what the search returns). Kept in memory; filled through the admin call.
using System.Collections.Generic;
using System.Linq;

namespace BackEndServer
{
    public class NavigationLevel
    {
        /// <summary>The keyword whose sub-keywords make the groups of the level.</summary>
        public List<string> Level { get; set; } = new List<string>();
        /// <summary>Renmevik.Library.Base.IFilter.FilterSourceFlags: where the level is searched.</summary>
        public int SearchSource { get; set; }
        /// <summary>0: the search returns associations (documents), 1: media.</summary>
        public int SearchResultType { get; set; }
    }

    public class NavigationTree
    {
        public string Name { get; set; }
        public List<NavigationLevel> Levels { get; set; } = new List<NavigationLevel>();
    }

    public class NavigationStore
    {
        /// <summary>Replaces the navigation trees of the channel.</summary>
        public void SetTrees(long channelId, List<NavigationTree> trees)
        {
            lock (m_lock)
                m_trees[channelId] = (trees ?? new List<NavigationTree>()).ToList();
        }

        /// <summary>The navigation trees of the channel, in their order (none when never set).</summary>
        public List<NavigationTree> TreesOf(long channelId)
        {
            lock (m_lock)
                return m_trees.TryGetValue(channelId, out List<NavigationTree> trees) ? trees.ToList() : new List<NavigationTree>();
        }

        private readonly Dictionary<long, List<NavigationTree>> m_trees = new Dictionary<long, List<NavigationTree>>();
        private readonly object m_lock = new object();
    }
}

using System.Collections.Generic;
using System.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The groups chosen so far, one per level, from the top of the tree down.
    /// </summary>
    public class NavigationPath : List<NavigationPathItem>
    {
        /// <summary>
        /// How many levels deep the path goes.
        /// </summary>
        public int NavigationLevel
        {
            get { return this.Count; }
        }

        /// <summary>
        /// The chosen groups of the levels that search in the given source, as keywords.
        /// </summary>
        public KeywordList GetNavigationPathFullKeywordList(NavigationHeader.NavigationSourceEnum navigationSource)
        {
            KeywordList result = new KeywordList();
            foreach (NavigationPathItem item in this)
            {
                if (item.NavigationHeader.NavigationSource == navigationSource && !item.KeywordValue.IsEmpty)
                    result.Add(new Keyword(item.KeywordValue));
            }
            return result;
        }

        public NavigationPath DeepClone()
        {
            NavigationPath clone = new NavigationPath();
            DeepCopyTo(clone);
            return clone;
        }

        public void DeepCopyTo(NavigationPath target)
        {
            target.Clear();
            target.AddRange(this.Select(i => new NavigationPathItem(i.NavigationHeader, i.KeywordValue)));
        }

        public override bool Equals(object obj)
        {
            NavigationPath other = obj as NavigationPath;
            return other != null && other.SequenceEqual(this);
        }

        public override int GetHashCode()
        {
            return this.Aggregate(23, (hash, item) => hash * 31 + item.GetHashCode());
        }
    }
}

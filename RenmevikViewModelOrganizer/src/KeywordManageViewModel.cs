using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// One keyword as the organizer shows it while managing content: it can be taken off the
    /// presenter items the user selected.
    /// </summary>
    public class KeywordManageViewModel : ViewModelBase
    {
        private Keyword m_keyword;

        public KeywordManageViewModel(Keyword keyword)
        {
            m_keyword = keyword;
        }

        public Keyword Keyword
        {
            get { return m_keyword; }
        }

        /// <summary>
        /// Removes every keyword of the same value from the keyword list of each item; items
        /// without a keyword list are left as they are.
        /// </summary>
        public void UnassignKeyword(IEnumerable<IPresenterItem> presenterItemList)
        {
            if (m_keyword == null || presenterItemList == null)
            {
                return;
            }

            foreach (IPresenterItem presenterItem in presenterItemList)
            {
                if (presenterItem == null || presenterItem.IsKeywordListNull)
                {
                    continue;
                }

                presenterItem.KeywordList.RemoveAll(keyword => keyword.CompareTo(m_keyword) == 0);
            }
        }
    }
}

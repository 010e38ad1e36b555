/*
 * Exposes the search text and the search, segment-search, clear-filter and clear-search commands
 * for binding. Every query operation, and the text itself, is delegated to an IQueryManager. The
 * constructor subscribes to the manager's PropertyChanged, so changes made in the manager are
 * re-raised here as StringToSearch notifications and as can-execute updates for the affected
 * commands. Commands are bound through AddGlobalCommandBinding with handlers that forward to the
 * public methods. Failures during execution are caught and passed to
 * SystemUIHandler.ReportException rather than propagated.
 */
using System;
using System.Windows.Input;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ViewModel.Organizer
{
    public class SearchViewModel : ViewModelBase, ISearchViewModel
    {
        #region ISearchViewModel Members
        public SearchViewModel(IQueryManager queryManager)
        {
            // Guard.ArgumentNull checks the manager before it is stored; every member below reads
            // it without a null check.
            m_queryManager = Guard.ArgumentNull("queryManager", queryManager);

            // Stay synchronized with the query manager string to search
            m_queryManager.PropertyChanged += new PropertyChangedEventHandler(QueryManager_PropertyChanged);

            InitCommandBindings();
        }

        /// <summary>
        /// No local copy of the text is kept; the query manager's value is the only one.
        /// </summary>
        public string StringToSearch
        {
            get
            {
                return m_queryManager.StringToSearch;
            }

            set
            {
                // Writing an equal value is skipped, so the manager sees no redundant assignment.
                // A real change comes back through QueryManager_PropertyChanged as a
                // StringToSearch notification.
                if (m_queryManager.StringToSearch == value)
                {
                    return;
                }
                m_queryManager.StringToSearch = value; 
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return PresenterCommands.SearchCommand;
            }
        }

        void Search_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is the search text; a non-string parameter becomes null
            // through the as cast and is passed on as null.
            string stringToSearch = e.Parameter as string;
            this.Search(stringToSearch);
            e.Handled = true;
        }

        void Search_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            string stringToSearch = e.Parameter as string;
            e.CanExecute = this.CanSearch(stringToSearch);
        }

        public void Search(string stringToSearch)
        {
            try
            {
                m_queryManager.Search(stringToSearch);
            }
            catch(Exception e)
            {
                // The search text is attached to the exception as help data only when it is
                // non-empty, so the report shows what was searched for.
                if (!String.IsNullOrEmpty(stringToSearch))
                {
                    ExceptionFactory.AddHelpData(e, "StringToSearch", stringToSearch);
                }
                // The exception is reported instead of rethrown, so a failing search does not
                // escape the command handler.
                SystemUIHandler.ReportException(e);
            }    
        }

        public void Search(string stringToSearch, FilterMask filterMask)
        {
        }

        public bool CanSearch(string stringToSearch)
        {
            return m_queryManager.CanSearch(stringToSearch);
        }

        public ICommand SearchInSegmentCommand
        {
            get
            {
                return PresenterCommands.SearchInSegmentCommand;
            }
        }

        void SearchInSegment_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            string stringToSearch = e.Parameter as string;
            this.SearchInSegment(stringToSearch);
            e.Handled = true;
        }

        void SearchInSegment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            string stringToSearch = e.Parameter as string;
            e.CanExecute = this.CanSearchInSegment(stringToSearch);
        }

        public void SearchInSegment(string stringToSearch)
        {
            try
            {
                m_queryManager.SearchInSegment(stringToSearch);
            }
            catch(Exception e)
            {
                SystemUIHandler.ReportException(e);
            }
        }

        public bool CanSearchInSegment(string stringToSearch)
        {
            return m_queryManager.CanSearchInSegment(stringToSearch);
        }

        public ICommand ClearAllFilterCommand
        { 
            get
            {
                return PresenterCommands.ClearAllFilterCommand;
            }
        }

        void ClearAllFilter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ClearAllFilter();
            e.Handled = true;
        }

        void ClearAllFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.CanClearAllFilter;
        }

        public bool CanClearAllFilter
        {
            get
            {
                return m_queryManager.CanClearAllFilter();
            }
        }

        public void ClearAllFilter()
        {
            try
            {
                m_queryManager.ClearAllFilter();
            }
            catch (Exception e)
            {
                SystemUIHandler.ReportException(e);
            }
        }

        public ICommand ClearSearchCommand
        {
            get
            {
                return PresenterCommands.ClearSearchCommand;
            }
        }

        void ClearSearch_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ClearSearch();
            e.Handled = true;
        }

        void ClearSearch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.CanClearSearch;
        }

        public void ClearSearch()
        {
            try
            {
                // Goes through the setter, so clearing text that is already empty does nothing.
                // Otherwise the manager's change event updates ClearSearch through
                // QueryManager_PropertyChanged.
                StringToSearch = String.Empty;
            }
            catch (Exception e)
            {
                SystemUIHandler.ReportException(e);
            }
        }

        public bool CanClearSearch
        {
            get
            {
                // Enabled whenever there is text: "abc" gives true, while null or an empty string
                // gives false.
                return !String.IsNullOrEmpty(StringToSearch);
            }
        }

        #endregion

        IQueryManager m_queryManager;

        /// <summary>
        /// Called once from the constructor to register global bindings for all four commands.
        /// </summary>
        void InitCommandBindings()
        {
            AddGlobalCommandBinding(SearchCommand, Search_Execute, Search_CanExecute);
            AddGlobalCommandBinding(SearchInSegmentCommand, SearchInSegment_Execute, SearchInSegment_CanExecute);
            AddGlobalCommandBinding(ClearAllFilterCommand, ClearAllFilter_Execute, ClearAllFilter_CanExecute);
            AddGlobalCommandBinding(ClearSearchCommand, ClearSearch_Execute, ClearSearch_CanExecute);
        }

        void QueryManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A text change re-queries only ClearSearch, whose answer depends on the text. A
            // SearchContext change re-queries ClearAllFilter, Search and ClearSearch.
            if (BindableObject.IsProperty(sender, e, "StringToSearch"))
            {
                this.RaisePropertyChanged("StringToSearch");
                this.RaiseCanExecuteChanged(this.ClearSearchCommand);
            }
            else if (BindableObject.IsProperty(sender, e, "SearchContext"))
            {
                this.RaiseCanExecuteChanged(this.ClearAllFilterCommand);
                this.RaiseCanExecuteChanged(this.SearchCommand);
                this.RaiseCanExecuteChanged(this.ClearSearchCommand);
            }
        }
    }
}

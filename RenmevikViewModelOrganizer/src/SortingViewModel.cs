/*
 * Binds the organizer sort command to a query manager and offers a list of sort entries built from
 * the default sorting contexts. The constructor checks and stores the query manager, builds the
 * entries and registers the command handlers. The handlers unwrap the command parameter as a
 * SortingContext and delegate both execution and the can-execute check to the query manager.
 * SortingContext is read live from the query manager's search context rather than stored here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Renmevik.Library.Base;
using Renmevik.Common;
using Renmevik.ViewModel.Session;
using System.Collections.ObjectModel;

namespace Renmevik.ViewModel.Organizer
{
    public class SortingViewModel : ViewModelBase, ISortingViewModel, ISortingIndexerViewModel
    {
        #region Constructors and Destructors

        public SortingViewModel(IQueryManager queryManager)
        {
            m_queryManager = Guard.ArgumentNull("queryManager", queryManager);

            InitSupportedSortingContext();
            InitCommandBindings();
        }

        #endregion

        public SortingContext SortingContext
        {
            get
            {
                return m_queryManager.SearchContext.SortingContext;
            }
        }

        public void InitSortingContext(SearchContext searchContext )
        {
        }

        #region ISortingViewModel Members

        public System.Windows.Input.ICommand SortCommand
        {
            get { return OrganizerCommands.SortCommand; }
        }

        /// <summary>
        /// A parameter that is not a SortingContext becomes null through "as" and is still passed
        /// to Sort. Marking the event handled stops further routing of the command.
        /// </summary>
        private void Sort_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SortingContext sortingContext = e.Parameter as SortingContext;
            Sort(sortingContext);
            e.Handled = true;
        }

        /// <summary>
        /// A non-SortingContext parameter likewise reaches CanSort as null, and the query manager
        /// alone decides the answer.
        /// </summary>
        private void Sort_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            SortingContext sortingContext = e.Parameter as SortingContext;
            e.CanExecute = CanSort(sortingContext);
        }

        public void Sort(SortingContext sortingContext)
        {
            m_queryManager.Sort(sortingContext);
        }

        //Check if the provided sorting context is supported in the current data context.
        public bool CanSort(SortingContext sortingContext)
        {
            return m_queryManager.CanSort(sortingContext);
        }

        #endregion

        #region ISortingIndexerViewModel Members

        /// <summary>
        /// Each read returns a new ObservableCollection copied from the stored list. Changes made
        /// to a returned collection never reach the stored entries or later reads.
        /// </summary>
        public ObservableCollection<SortingIndex> SortingIndexList
        {
            get
            {
                ObservableCollection<SortingIndex> supportedSortingIndexList = new ObservableCollection<SortingIndex>( m_supportedSortingIndexes );
                return supportedSortingIndexList;
            }
        }

        #endregion

        #region Private Methods

        private IQueryManager m_queryManager;
        private List<SortingIndex> m_supportedSortingIndexes;

        /// <summary>
        /// Builds one SortingIndex per default sorting context, all sharing the same SortCommand.
        /// Each carries its own context as the command parameter, which is what Sort_Execute reads
        /// as e.Parameter.
        /// </summary>
        private void InitSupportedSortingContext()
        {
            SortingContextFactory sortingContextFactory = new SortingContextFactory();
            m_supportedSortingIndexes = new List<SortingIndex>();
            foreach ( var sortingContext in sortingContextFactory.DefaultSortingList )
            {
                m_supportedSortingIndexes.Add(
                    new SortingIndex()
                    {
                        SortCommand = OrganizerCommands.SortCommand,
                        SortCommandParameter = sortingContext,
                    } );
            }
        }

        private void InitCommandBindings()
        {
            AddGlobalCommandBinding(SortCommand, Sort_Execute, Sort_CanExecute);
        }

        #endregion
    }
}

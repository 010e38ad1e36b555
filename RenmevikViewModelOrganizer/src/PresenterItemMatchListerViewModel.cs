/*
 * Adds four editing commands to the presenter item lister: remove from collection, delete from
 * pool, promote and unpromote. The commands are bound locally in the constructor. Each can-execute
 * check needs a strategy, a list that is not frozen, and a session right (through the Show*Tool
 * properties, which also need editing mode for the selection-based checks). The work is done by
 * the PresenterItemListerMatchEditionStrategy applied in InitPresenterContext, and its exceptions
 * are reported instead of being thrown on. Freeze manager events and session right changes keep
 * IsUpdatingItem, IsFrozen, tool visibility and command states current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Model.Session;
using Renmevik.Model.Organizer;
using Renmevik.Model.Presenter;

using Renmevik.Common;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.ViewModel.Organizer
{
    #region PresenterItemMatchListerViewModel class

    //*****************************************************************************
    // PresenterItemMatchListerViewModel class
    //
    // This class is an implementation of the IPresenterItemMatchListerViewModel interface.
    //
    //*****************************************************************************
    public class PresenterItemMatchListerViewModel : PresenterItemListerViewModel, IPresenterItemMatchListerViewModel
    {
        /// <summary>
        /// Source of the delete, remove and promote rights read by the Show*Tool properties and by
        /// CanDeleteFromPool(list).
        /// </summary>
        private IOrganizerSessionViewModel m_organizerSessionViewModel;

        #region Public methods

        //*************************************************************************
        // Constructor PresenterItemMatchListerViewModel
        //
        // summary
        // Constructor for the PresenterItemMatchListerViewModel class
        //
        // parameters
        //
        // IPresenterItemCounterViewModel presenterItemCounterViewModel - Class in charge of counting presenter items
        // IOrganizerSessionViewModel organizerSessionViewModel - Organizer session giving the edition rights
        //
        //*************************************************************************
        public PresenterItemMatchListerViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel,
                                                 IOrganizerSessionViewModel organizerSessionViewModel)
            : base(presenterItemCounterViewModel)
        {
            // Init members
            m_organizerSessionViewModel = organizerSessionViewModel;

            // The subscription is made in the constructor, so a null session view model throws
            // NullReferenceException here.
            m_organizerSessionViewModel.PropertyChanged += new PropertyChangedEventHandler(OnOrganizerSessionViewModel_PropertyChanged);

            // The bindings exist before any strategy is applied. Until then every can-execute
            // check returns false, because m_strategy is null.
            InitCommandBindings();
        }


        override public void InitPresenterContext(IPresenterContext presenterContext)
        {
            // The base runs first. RegisterFreezeContextPropertyChange subscribes only if
            // m_presenterContext is non-null by then.
            base.InitPresenterContext(presenterContext);

            // Init PresenterContext dependant data
            RegisterFreezeContextPropertyChange();

            // Apply strategy
            ApplyStrategy(new PresenterItemListerMatchEditionStrategy(this, presenterContext));
        }

        #endregion Public methods
        
        #region Public properties

        /// <summary>
        /// The setter raises the three Show*Tool notifications because each one depends on editing
        /// mode.
        /// </summary>
        override public bool IsInEditingMode
        {
            get
            {
                return base.IsInEditingMode;
            }
            protected set
            {
                base.IsInEditingMode = value;

                RaisePropertyChanged("ShowDeleteFromPoolTool");
                RaisePropertyChanged("ShowRemoveFromCollectionTool");
                RaisePropertyChanged("ShowPromoteTool");
            }
        }

        #endregion Public properties

        #region IPresenterItemMatchLister Members

        public void InitPresenterItemMatchListDataRetriever(IPresenterItemMatchListDataRetriever presenterItemMatchListDataRetriever)
        {
        }

        public void InitPresenterItemMatchListDataUpdater(IPresenterItemMatchListDataUpdater presenterItemMatchListDataUpdater)
        {
        }
        #endregion


        #region RemoveFromCollection Command

        public ICommand RemoveFromCollectionCommand
        {
            get
            {
                // Returns the shared OrganizerCommands instance. Its handlers for this lister are
                // registered in InitCommandBindings.
                return OrganizerCommands.RemoveFromCollectionCommand;
            }
        }

        private void RemoveFromCollection_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            RemoveFromCollection();
            // Marks the routed command as handled so it does not travel further.
            e.Handled = true;
        }
        private void RemoveFromCollection_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanRemoveFromCollection;
        }

        public bool CanRemoveFromCollection
        {
            get
            {
                bool bRes = false;

                if (m_strategy != null)
                {
                    // Needs editing mode plus the remove right, a list that is not frozen, and the
                    // strategy's agreement. The cast throws InvalidCastException if a different
                    // strategy type was applied.
                    bRes = ShowRemoveFromCollectionTool && !IsFrozen && ((PresenterItemListerMatchEditionStrategy)m_strategy).CanRemoveFromCollection();
                }

                return bRes;
            }
        }

        public void RemoveFromCollection()
        {
            try
            {
                // Without a strategy this does nothing. An exception from the strategy is reported
                // rather than thrown.
                if (m_strategy != null)
                {
                    ((PresenterItemListerMatchEditionStrategy)m_strategy).RemoveFromCollection();
                }
            }
            catch (Exception e)
            {
                HandleUpdaterException(e);
            }
        }

        #endregion


        #region DeleteFromPool Command

        public ICommand DeleteFromPoolCommand
        {
            get
            {
                return OrganizerCommands.DeleteFromPoolCommand;
            }
        }

        /// <summary>
        /// A null parameter acts on the selection, and a List&lt;IPresenterItemMatch&gt; acts on
        /// that list. Any other parameter throws ArgumentException, even though the matching
        /// CanExecute handler returns false for it.
        /// </summary>
        private void DeleteFromPool_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // if the parameter is null, we delete the selected match (default command)
            if (e.Parameter == null)
            {
                DeleteFromPool();
            }
            else if (e.Parameter is List<IPresenterItemMatch>)
            {
                // if the parameter is a List<IPresenterItemMatch>, we delete all the match in this list
                DeleteFromPool(e.Parameter as List<IPresenterItemMatch>);
            }
            else
            {
                throw new ArgumentException("Invalid parameter for Delete command in PresenterItemMatchLister");
            }

            e.Handled = true;
        }

        private void DeleteFromPool_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // if the parameter is null, we check that the selected match (default command) can be deleted
            if (e.Parameter == null)
            {
                e.CanExecute = CanDeleteFromPool();
            }
            else if (e.Parameter is List<IPresenterItemMatch>)
            {
                // if the parameter is a List<IPresenterItemMatch>, we check that all the match in this list can be deleted
                e.CanExecute = CanDeleteFromPool(e.Parameter as List<IPresenterItemMatch>);
            }
            else
            {
                // Any parameter type other than null or List<IPresenterItemMatch> disables the
                // command.
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// The selection check needs editing mode and the session delete right, and a list that is
        /// not frozen.
        /// </summary>
        public bool CanDeleteFromPool()
        {
            bool bRes = false;

            if (m_strategy != null)
            {
                bRes = ShowDeleteFromPoolTool && !IsFrozen && ((PresenterItemListerMatchEditionStrategy)m_strategy).CanDeleteFromPool();
            }

            return bRes;
        }

        /// <summary>
        /// Unlike the selection check, this reads the session right directly rather than
        /// ShowDeleteFromPoolTool, so it does not require editing mode.
        /// </summary>
        public bool CanDeleteFromPool(List<IPresenterItemMatch> presenterItemMatchList)
        {
            bool bRes = false;

            if (m_strategy != null)
            {
                bRes = m_organizerSessionViewModel.CanDeleteMatchFromPool && !IsFrozen && ((PresenterItemListerMatchEditionStrategy)m_strategy).CanDeleteFromPool(presenterItemMatchList);
            }

            return bRes;
        }


        public void DeleteFromPool()
        {
            try
            {
                if (m_strategy != null)
                {
                    ((PresenterItemListerMatchEditionStrategy)m_strategy).DeleteFromPool();
                }
            }
            catch (Exception e)
            {
                HandleUpdaterException(e);
            }
        }

        /// <summary>
        /// Passes the caller's list to the strategy without filtering it. Failures are reported.
        /// </summary>
        public void DeleteFromPool(List<IPresenterItemMatch> presenterItemMatchList)
        {
            try
            {
                if (m_strategy != null)
                {
                    ((PresenterItemListerMatchEditionStrategy)m_strategy).DeleteFromPool(presenterItemMatchList);
                }
            }
            catch (Exception e)
            {
                HandleUpdaterException(e);
            }
        }

        #endregion


        #region Promote Command

        public ICommand PromoteCommand
        {
            get
            {
                return PresenterCommands.PromoteCommand;
            }
        }

        private void Promote_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Promote();
            e.Handled = true;
        }
        private void Promote_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanPromote;
        }

        public bool CanPromote
        {
            get
            {
                bool bRes = false;

                if (m_strategy != null)
                {
                    // Needs at least one selected match that is not yet promoted. CanUnpromote
                    // needs at least one that already is, so a selection holding one of each can
                    // enable both commands if the strategy agrees.
                    bRes = ShowPromoteTool && !IsFrozen && HasSelectedMatchItemPromoted(false) && ((PresenterItemListerMatchEditionStrategy)m_strategy).CanPromote();
                }

                return bRes;
            }
        }

        public void Promote()
        {
            try
            {
                if (m_strategy != null)
                {
                    ((PresenterItemListerMatchEditionStrategy)m_strategy).Promote();
                }
            }
            catch (Exception e)
            {
                HandleUpdaterException(e);
            }
        }

        #endregion Promote Command

        #region Unpromote Command

        public ICommand UnpromoteCommand
        {
            get
            {
                return PresenterCommands.UnpromoteCommand;
            }
        }

        private void Unpromote_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Unpromote();
            e.Handled = true;
        }
        private void Unpromote_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanUnpromote;
        }

        public bool CanUnpromote
        {
            get
            {
                bool bRes = false;

                if (m_strategy != null)
                {
                    bRes = ShowPromoteTool && !IsFrozen && HasSelectedMatchItemPromoted(true) && ((PresenterItemListerMatchEditionStrategy)m_strategy).CanUnpromote();
                }

                return bRes;
            }
        }

        public void Unpromote()
        {
            try
            {
                if (m_strategy != null)
                {
                    ((PresenterItemListerMatchEditionStrategy)m_strategy).Unpromote();
                }
            }
            catch (Exception e)
            {
                HandleUpdaterException(e);
            }
        }

        #endregion Unpromote Command

        #region Edition mode methods


        /// <summary>
        /// The promote right controls both the promote and unpromote tools. Each tool is hidden
        /// outside editing mode, whatever the rights are.
        /// </summary>
        public bool ShowPromoteTool { get { return IsInEditingMode && m_organizerSessionViewModel.CanPromoteMatchInCollection; } }
        public bool ShowDeleteFromPoolTool { get { return IsInEditingMode && m_organizerSessionViewModel.CanDeleteMatchFromPool; } }
        public bool ShowRemoveFromCollectionTool { get { return IsInEditingMode && m_organizerSessionViewModel.CanRemoveMatchFromCollection; } }

        /// <summary>
        /// Builds a new list on each get and keeps only the selected items that implement
        /// IPresenterItemMatch. Other items are dropped without notice.
        /// </summary>
        private List<IPresenterItemMatch> SelectedPresenterItemMatchList
        {
            get 
            {
                List<IPresenterItemMatch> presenterItemMatchList = new List<IPresenterItemMatch>();
                List<IPresenterItem> presenterItemList = SelectedPresenterItemList;

                foreach (IPresenterItem presenterItem in presenterItemList)
                {
                    if (presenterItem is IPresenterItemMatch)
                    {
                        presenterItemMatchList.Add(presenterItem as IPresenterItemMatch);
                    }
                }

                return presenterItemMatchList;
            }
        }

        

        #endregion

        #region Private methods

        private void HandleUpdaterException(Exception exception)
        {
            if (exception != null)
            {
                // Null exceptions are skipped, and anything else goes to SystemUIHandler.
                SystemUIHandler.ReportException(exception);
            }
        }

        #endregion // Private methods

        #region Freeze behavior

        private void RegisterFreezeContextPropertyChange()
        {
            if (m_presenterContext != null)
            {
                m_presenterContext.FreezeManager.FreezeContextChanged += new FreezeContextChangedHandler(OnFreezeContextChanged);
            }
        }


        private void OnFreezeContextChanged(object sender, FreezeContextChangedArgs e)
        {
            // Only freeze changes related to AllExceptRetrieve are handled. IsUpdatingItem is true
            // while at least one such context is held.
            if (e != null && e.IsRelatedTo(FreezeContext.AllExceptRetrieve))
            {
                // According to the FreezeContext, the ViewModel can or cannot update an item
                bool isUpdatingItem = (m_presenterContext != null) && m_presenterContext.FreezeManager.HasAtLeastOneFreezeContext(FreezeContext.AllExceptRetrieve);

                // IsUpdatingItem changed
                if (IsUpdatingItem != isUpdatingItem)
                {
                    IsUpdatingItem = isUpdatingItem;
                }

                UpdateFrozenState();
            }
        }

        protected override void UpdateFrozenState()
        {
            // The list is frozen while either a retrieval or an item update is in progress, and
            // the notification is raised only when the value actually changes.
            bool isFrozen = IsRetrievingData || IsUpdatingItem;

            // IsFrozen changed
            if (IsFrozen != isFrozen)
            {
                IsFrozen = isFrozen;

                // Since IContentListerViewModel has a Content Count and Has Content Data
                // notify view that frozen state has changed only.
                NotifyChangeForNewFrozenState();
            }
        }

        #endregion


        private void OnOrganizerSessionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Right changes are ignored outside editing mode, where every tool is hidden anyway.
            // Entering editing mode raises the tool properties through the IsInEditingMode setter.
            if (IsInEditingMode)
            {
                if (BindableObject.IsProperty(sender, e, "CanDeleteMatchFromPool"))
                {
                    RaiseCanExecuteChanged(DeleteFromPoolCommand);
                    RaisePropertyChanged("ShowDeleteFromPoolTool");
                }
                else if (BindableObject.IsProperty(sender, e, "CanRemoveMatchFromCollection"))
                {
                    RaiseCanExecuteChanged(RemoveFromCollectionCommand);
                    RaisePropertyChanged("ShowRemoveFromCollectionTool");
                }
                else if (BindableObject.IsProperty(sender, e, "CanPromoteMatchInCollection"))
                {
                    // The promote right gates both promote and unpromote, so both commands are
                    // refreshed.
                    RaiseCanExecuteChanged(PromoteCommand);
                    RaiseCanExecuteChanged(UnpromoteCommand);
                    RaisePropertyChanged("ShowPromoteTool");
                }
            }
        }

        /// <summary>
        /// Returns true when any selected match has IsPromoted equal to the argument. An empty
        /// selection gives false.
        /// </summary>
        private bool HasSelectedMatchItemPromoted(bool isPromoted)
        {
            List<IPresenterItemMatch> presenterItemMatchList = SelectedPresenterItemMatchList;

            if (presenterItemMatchList != null)
            {
                foreach (IPresenterItemMatch presenterItemMatch in presenterItemMatchList)
                {
                    if (presenterItemMatch.IsPromoted == isPromoted)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        protected override void PresenterItemListHasChanged()
        {
            // The current editing state is applied to every item before the base handles the list
            // change.
            SetEditableAllItem(IsInEditingMode);

            base.PresenterItemListHasChanged();
        }

        protected override void RaiseCanExecuteChangedForSelectionDependantCommands()
        {
            // All four commands read the selection, so they are refreshed whenever the base
            // refreshes its selection-dependent commands.
            base.RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseCanExecuteChanged(DeleteFromPoolCommand);
            RaiseCanExecuteChanged(RemoveFromCollectionCommand);
            RaiseCanExecuteChanged(PromoteCommand);
            RaiseCanExecuteChanged(UnpromoteCommand);
        }

        private void InitCommandBindings()
        {
            // DeleteMatchFromPool
            AddLocalCommandBinding(DeleteFromPoolCommand,
                new EventHandler<System.Windows.Input.ExecutedRoutedEventArgs>(DeleteFromPool_Execute),
                new EventHandler<System.Windows.Input.CanExecuteRoutedEventArgs>(DeleteFromPool_CanExecute));

            // RemoveFromCollection
            AddLocalCommandBinding(RemoveFromCollectionCommand,
                new EventHandler<System.Windows.Input.ExecutedRoutedEventArgs>(RemoveFromCollection_Execute),
                new EventHandler<System.Windows.Input.CanExecuteRoutedEventArgs>(RemoveFromCollection_CanExecute));

            // Promote
            AddLocalCommandBinding(PromoteCommand,
                new EventHandler<System.Windows.Input.ExecutedRoutedEventArgs>(Promote_Execute),
                new EventHandler<System.Windows.Input.CanExecuteRoutedEventArgs>(Promote_CanExecute));

            // Unpromote
            AddLocalCommandBinding(UnpromoteCommand,
                new EventHandler<System.Windows.Input.ExecutedRoutedEventArgs>(Unpromote_Execute),
                new EventHandler<System.Windows.Input.CanExecuteRoutedEventArgs>(Unpromote_CanExecute));
        }

        /// <summary>
        /// Explicit interface implementation that only forwards to the base check.
        /// </summary>
        bool IContentListerLayoutViewModel.CanDisplayContentListLayout(ContentListLayoutEnum contentListLayout)
        {
            return base.CanDisplayContentListLayout(contentListLayout);
        }
    }

    #endregion PresenterItemMatchListerViewModel class
}

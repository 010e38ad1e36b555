using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.ViewModel.Organizer.Resources;
using Renmevik.ViewModel.Presenter;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// NavigationGroup:
    ///     - Root level for the navigation within the current (or other) session
    ///     - Any structure defined in the session which group Documents (and their sub-documents) by common topics
    /// </summary>
    public class NavigationGroupRootViewModel : NavigationGroupViewModel
    {
        /// <summary>
        /// Never null after construction: the constructor throws without it, so VideoCount's null
        /// check below is only defensive.
        /// </summary>
        private IPresenterItemCounterViewModel m_presenterItemCounterViewModel; 
        private IOrganizerSessionViewModel m_organizerSessionViewModel;
        private IPresenterContext m_presenterContext;
        /// <summary>
        /// Never assigned here, so headers always use the "all videos of" form and never the
        /// segments form.
        /// </summary>
        private bool m_documentIsTarget = true;

        /// <summary>
        /// Builds the group that represents the root level of the current (or some selected) session
        /// </summary>
        /// <param name="presenterItemCounterViewModel">The object that provides the item count of the navigation path</param>
        /// <param name="organizerSessionViewModel">The organizer session view model</param>
        public NavigationGroupRootViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel, IOrganizerSessionViewModel organizerSessionViewModel) 
            : base(new Library.Base.NavigationGroup())
        {
            if (presenterItemCounterViewModel == null)
            {
                throw new ArgumentNullException("Cannot create a NavigationGroupRootViewModel with a null PresenterItemCounterViewModel");
            }
            
            m_presenterItemCounterViewModel = presenterItemCounterViewModel;
            // Subscribed for the lifetime of this object and never removed, so the counter keeps
            // this view model alive.
            m_presenterItemCounterViewModel.PropertyChanged += OnPresenterItemCounterViewModel_PropertyChanged;

            m_organizerSessionViewModel = organizerSessionViewModel;
            // No null check here, unlike the counter: a null session view model throws a
            // NullReferenceException on this line.
            m_organizerSessionViewModel.PropertyChanged += OnOrganizerSessionViewModel_PropertyChanged;


            // Until InitPresenterContext is called, the path counts as empty and GroupName shows
            // the "all videos" label.
            m_presenterContext = null;
        }     

        /// <summary>
        /// Each call adds another NavigationContext subscription without removing any earlier one,
        /// so calling it twice raises GroupName twice per header change.
        /// </summary>
        public void InitPresenterContext(IPresenterContext presenterContext)
        {
            if (presenterContext == null)
            {
                throw new ArgumentNullException("Cannot InitPresenterDataContext with a null PresenterContext in NavigationGroupRootViewModel");
            }

            m_presenterContext = presenterContext;
            RegisterNavigationContextPropertyChange();
        }

        /// <summary>
        /// The name to be displayed
        /// </summary>
        public override string GroupName
        {
            get
            {
                if (IsNavigationPathEmpty)
                {
                    return OrganizerViewModelStrings.IDS_NAVIGATION_ALL_VIDEOS;
                }
                else
                {       
                    // NavigationLevel is a count of levels, so the current node sits at index
                    // level - 1; at level 2 the header uses entry 1.
                    int currentNavigationLevel = m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel;
                    string headerGroupName = m_presenterContext.SearchContext.NavigationContext.NavigationPath[currentNavigationLevel - 1].KeywordValue.ToString();
                    
                    if (!string.IsNullOrEmpty(headerGroupName))
                    {
                        return GetFormattedHeader(headerGroupName);
                        
                    }

                    // A node whose keyword text is empty gives an empty header rather than "all
                    // videos of" with a blank name.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the header string formatting with the current group name
        /// </summary>
        /// <param name="headerGroupName">The node name of the current level</param>
        /// <returns>The formatted header</returns>
        private string GetFormattedHeader(string headerGroupName)
        {
            if (m_documentIsTarget)
            {
                return string.Format(OrganizerViewModelStrings.IDS_ALL_VIDEOS_OF, headerGroupName);
            }
            else
            {
                return string.Format(OrganizerViewModelStrings.IDS_ALL_SEGMENTS_OF, headerGroupName);
            }
        }

        /// <summary>
        /// The number of videos associated to this group
        /// </summary>
        public override int VideoCount
        {
            get
            {
                if (m_presenterItemCounterViewModel == null)
                {
                    return 0;
                }

                // The counter value is cast to int, so the counter's own type decides any
                // truncation or overflow here.
                return (int)m_presenterItemCounterViewModel.NavigationPathPresenterItemCount;		         
            }
        }

        /// <summary>
        /// always return true
        /// </summary>
        public override bool IsGroupRoot
        {
            get { return true; }
        }

        private bool IsNavigationPathEmpty
        {
            get
            {
                // Order matters: each check guards the dereference after it, and a null context or
                // level 0 both mean the root level.
                return m_presenterContext == null || m_presenterContext.SearchContext.NavigationContext == null || m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel == 0;
            }
        }

        /// <summary>
        /// Handle the property changed from the presenter item counter VM
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event argument</param>
        private void OnPresenterItemCounterViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "NavigationPathPresenterItemCount"))
            {
                this.RaisePropertyChanged("VideoCount");
            }
        }
        /// <summary>
        /// Register to the navigation context property changed in the case the header node is changed
        /// </summary>
        protected void RegisterNavigationContextPropertyChange()
        {
            if (m_presenterContext != null)
            {
                // Assumes SearchContext and NavigationContext are already set when the presenter
                // context is given; there is no null check for them.
                this.m_presenterContext.SearchContext.NavigationContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(NavigationContext_PropertyChanged);
            }         
        }
        /// <summary>
        /// Handle the root group name refresh
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">property argument</param>
        private void NavigationContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "NavigationHeader"))
            {
                this.RaisePropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// Handle the change of the current channel name
        /// </summary>
        private void OnOrganizerSessionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "CurrentChannelName"))
            {
                // Only the empty-path header depends on the session, so a session change refreshes
                // GroupName only at the root level.
                if (IsNavigationPathEmpty)
                    this.RaisePropertyChanged("GroupName");
            }
        }
    }
}

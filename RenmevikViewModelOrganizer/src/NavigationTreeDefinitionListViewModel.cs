/*
 * Keeps the list of navigation-tree entries shown in the UI in step with a navigation manager.
 * Init attaches to the manager and its settings, then builds the list. A rebuild happens whenever
 * the settings report a new definition list. When the manager's current tree changes, only each
 * entry's "current" flag is refreshed. Retrieval errors from the settings are passed to the UI
 * error reporter.
 */
using System;
using Renmevik.Common;
using System.Collections.ObjectModel;
using Renmevik.Model.Session;
using Renmevik.Library.Base;
using System.Windows.Input;
using System.ComponentModel;
using Renmevik.ViewModel.Organizer.Resources;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Viewmodel grouping the array of navigation trees
    /// </summary>
    internal class NavigationTreeDefinitionListViewModel : ViewModelBase, INavigationTreeDefinitionListViewModel
    {
        /// <summary>
        /// Null means the settings had no definition list, or Init has not run yet; the public
        /// property then returns null.
        /// </summary>
        private ObservableCollection<INavigationTreeDefinitionViewModel> m_navigationTreeDefinitionViewModelList;
        private INavigationManager m_navigationManager;
        private ICommand m_navigateRootCommand;

        public NavigationTreeDefinitionListViewModel()
        {
            m_navigationManager = null;
            m_navigateRootCommand = null;
            m_navigationTreeDefinitionViewModelList = null;
        }

        /// <summary>
        /// The array of all defined Navigation Tree (as defined in the UI order)
        /// </summary>
        public ReadOnlyObservableCollection<INavigationTreeDefinitionViewModel> NavigationTreeDefinitionList
        {
            get 
            {
                if (m_navigationTreeDefinitionViewModelList == null)
                {
                    return null;
                }

                // A new read-only wrapper is made on each read. A rebuild replaces the whole
                // collection, so bindings only see a new list through the
                // NavigationTreeDefinitionList notification.
                return new ReadOnlyObservableCollection<INavigationTreeDefinitionViewModel>(m_navigationTreeDefinitionViewModelList); 
            }
        }

        /// <summary>
        /// Init may be called again with another manager. The old handlers are removed first so
        /// events from the previous manager no longer reach this object.
        /// </summary>
        public void Init(INavigationManager navigationManager, ICommand navigateRootCommand)
        {
            // Unregister from property changes
            if (m_navigationManager != null)
            {
                m_navigationManager.PropertyChanged -= OnNavigationManagerPropertyChanged;
                m_navigationManager.NavigationSettings.PropertyChanged -= OnNavigationSettingsPropertyChanged;
                m_navigationManager.NavigationSettings.NavigationTreeDefinitionListRetrieveError -= OnNavigationSettingsNavigationTreeDefinitionListRetrieveError;
            }       

            // Cache datacontext
            m_navigationManager = navigationManager;

            // Register to property changes
            if (m_navigationManager != null)
            {
                m_navigationManager.PropertyChanged += OnNavigationManagerPropertyChanged;
                m_navigationManager.NavigationSettings.PropertyChanged += OnNavigationSettingsPropertyChanged;
                m_navigationManager.NavigationSettings.NavigationTreeDefinitionListRetrieveError += OnNavigationSettingsNavigationTreeDefinitionListRetrieveError;
            }

            // Cache commands
            m_navigateRootCommand = navigateRootCommand;

            // Initialize the navigation tree definition list
            UpdateNavigationTreeDefinitionList();
        }

        /// <summary>
        /// The list is filled in a local collection and assigned only once complete, so readers
        /// never see it half built. The "All videos" root entry comes first, then one entry per
        /// definition in settings order. For example, two definitions give three entries.
        /// </summary>
        private void UpdateNavigationTreeDefinitionList()
        {           
            var localNavigationTreeDefinitionViewModel = new ObservableCollection<INavigationTreeDefinitionViewModel>();

            // With no manager or no settings, the current list is kept and no notification is
            // raised.
            if (m_navigationManager != null && m_navigationManager.NavigationSettings != null)
            {
                if (m_navigationManager.NavigationSettings.HasNavigationTreeDefinitionList)
                {
                    // Add "All videos" Navigation Tree
                    localNavigationTreeDefinitionViewModel.Add(new NavigationTreeDefinitionRootViewModel(OrganizerViewModelStrings.IDS_NAVIGATION_ALL_VIDEOS, m_navigateRootCommand));
                    
                    // Add the Navigation Tree defined in the Dfp
                    foreach (var navigationTree in m_navigationManager.NavigationSettings.NavigationTreeDefinitionList)
                    {
                        localNavigationTreeDefinitionViewModel.Add(new NavigationTreeDefinitionViewModel(navigationTree, m_navigateRootCommand));
                    }

                    // This must be assigned before the flag update below, because that method
                    // reads the field.
                    m_navigationTreeDefinitionViewModelList = localNavigationTreeDefinitionViewModel;

                    // Initialize the selected(current) navigation tree definition
                    UpdateNavigationTreeIndexListCurrentNavigationTree();
                }
                else
                {
                    m_navigationTreeDefinitionViewModelList = null;
                }

                // This is raised in both branches, so bound views re-read the list or the null.
                RaisePropertyChanged("NavigationTreeDefinitionList");
            }
        }

        private void UpdateNavigationTreeIndexListCurrentNavigationTree()
        {
            if (m_navigationTreeDefinitionViewModelList != null &&
                m_navigationManager != null)
            {
                // The cast works because every entry built above is a
                // NavigationTreeDefinitionViewModel or its root subclass. The root entry's
                // definition is null.
                foreach (NavigationTreeDefinitionViewModel navigationTreeDefinitionViewModel in m_navigationTreeDefinitionViewModelList)
                {
                    // Each entry is compared with the manager's current tree using ==, so flags
                    // are set and cleared in one pass.
                    navigationTreeDefinitionViewModel.IsCurrentNavigationTree = m_navigationManager.CurrentNavigationTree == navigationTreeDefinitionViewModel.NavigationTreeDefinition;
                }
            }
        }

        void OnNavigationSettingsNavigationTreeDefinitionListRetrieveError(Exception exception)
        {
            // A null exception is ignored.
            if (exception != null)
            {
                SystemUIHandler.ReportException(exception);
            }
        }

        void OnNavigationSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "NavigationTreeDefinitionList"))
            {
                // The whole list is rebuilt, and the current-tree flags are set again.
                UpdateNavigationTreeDefinitionList();                
            }
        }

        void OnNavigationManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of current tree only refreshes the flags on the existing entries; the list
            // is not rebuilt.
            if (BindableObject.IsProperty(sender, e, "CurrentNavigationTree"))
            {
                UpdateNavigationTreeIndexListCurrentNavigationTree();
            }
        }
    }    
}

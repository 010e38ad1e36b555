using Renmevik.Common;
using System.Windows.Input;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// NavigationTreeDefinitionViewModel associates navigation trees with the commands
    /// </summary>
    public class NavigationTreeDefinitionViewModel : ViewModelBase, INavigationTreeDefinitionViewModel
    {
        private bool m_isCurrentNavigationTree;

        public NavigationTreeDefinitionViewModel(NavigationTreeDefinition navigationTreeDefinition, ICommand navigateRootCommand)
        {
            m_isCurrentNavigationTree = false;
            NavigateRootCommand = navigateRootCommand;
            NavigationTreeDefinition = navigationTreeDefinition;
            // A null definition leaves Label null unless a subclass sets it.
            if (navigationTreeDefinition != null)
            {
                Label = navigationTreeDefinition.Name;
            }
        }

        /// <summary>
        /// The navigation tree definition
        /// </summary>
        public NavigationTreeDefinition NavigationTreeDefinition
        {
            get;
            private set;
        }

        /// <summary>
        /// The label to use when showing it on the UI
        /// This is different than the Name, which doesn't belong to the viewmodel but instead, the model
        /// </summary>
        public string Label
        {
            get;
            protected set;
        }       

        /// <summary>
        /// Returns whether this instance is the current navigation tree
        /// </summary>
        public bool IsCurrentNavigationTree
        {
            get
            {
                return m_isCurrentNavigationTree;
            }
            set
            {
                // Raises a change only when the value really changes, so refreshing all items
                // notifies only the ones that changed.
                if (m_isCurrentNavigationTree == value)
                {
                    return;
                }

                m_isCurrentNavigationTree = value;
                this.RaisePropertyChanged("IsCurrentNavigationTree");
            }
        }

        /// <summary>
        /// Navigate to root command that will be used everytime
        /// </summary>
        public ICommand NavigateRootCommand
        {
            get;
            private set;
        }     

        /// <summary>
        /// Indicates whether this viewmodel represents the root item "All videos"
        /// </summary>
        public virtual bool IsRoot
        {
            get
            {
                return false;
            }
        }        
    }    
}

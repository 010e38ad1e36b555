using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Follows the navigation tree content is browsed by and, through the search's navigation
    /// context, the level the user is at. A level lists what its tree level's search result type
    /// says; below the last defined level the last one holds; with no tree (all videos) or at
    /// the root's parent, documents (Association).
    /// </summary>
    public class NavigationManager : BindableObject, INavigationManager
    {
        private readonly NavigationContext m_navigationContext;
        private NavigationTreeDefinition m_currentNavigationTree;

        public NavigationManager(NavigationContext navigationContext, INavigationSettings navigationSettings)
        {
            m_navigationContext = Guard.ArgumentNull("navigationContext", navigationContext);
            NavigationSettings = navigationSettings;
        }

        public INavigationSettings NavigationSettings { get; private set; }

        public NavigationTreeDefinition CurrentNavigationTree
        {
            get { return m_currentNavigationTree; }
            set
            {
                if (m_currentNavigationTree != value)
                {
                    m_currentNavigationTree = value;
                    RaisePropertyChanged("CurrentNavigationTree");
                }
            }
        }

        public NavigationTreeDefinitionItem.SearchResultTypeEnum GetCurrentNavigationSearchResultType()
        {
            return GetSearchResultType(m_navigationContext.NavigationPath.NavigationLevel);
        }

        public NavigationTreeDefinitionItem.SearchResultTypeEnum GetParentNavigationSearchResultType()
        {
            return GetSearchResultType(m_navigationContext.NavigationPath.NavigationLevel - 1);
        }

        private NavigationTreeDefinitionItem.SearchResultTypeEnum GetSearchResultType(int navigationLevel)
        {
            if (navigationLevel < 0 || m_currentNavigationTree == null || m_currentNavigationTree.Levels == null || m_currentNavigationTree.Levels.Count == 0)
            {
                return NavigationTreeDefinitionItem.SearchResultTypeEnum.Association;
            }

            return m_currentNavigationTree.Levels[System.Math.Min(navigationLevel, m_currentNavigationTree.Levels.Count - 1)].SearchResultType;
        }
    }
}

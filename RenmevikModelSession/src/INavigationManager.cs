using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Follows the navigation tree that content is browsed by, and the level the user is at.
    /// </summary>
    public interface INavigationManager : INotifyPropertyChanged
    {
        INavigationSettings NavigationSettings { get; }
        NavigationTreeDefinition CurrentNavigationTree { get; set; }

        /// <summary>What the current navigation level lists.</summary>
        NavigationTreeDefinitionItem.SearchResultTypeEnum GetCurrentNavigationSearchResultType();

        /// <summary>What the level above the current one lists.</summary>
        NavigationTreeDefinitionItem.SearchResultTypeEnum GetParentNavigationSearchResultType();
    }
}

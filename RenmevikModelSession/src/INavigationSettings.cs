using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The navigation trees that the user may browse content by, and the default one.
    /// </summary>
    public interface INavigationSettings : INotifyPropertyChanged
    {
        NavigationTreeDefinition DefaultNavigationTreeDefinition { get; }
        bool IsRetrievingNavigationDefinitionTreeList { get; }
        bool HasNavigationTreeDefinitionList { get; }
        NavigationTreeDefinitionList NavigationTreeDefinitionList { get; }

        /// <summary>Raised when the list of navigation trees could not be retrieved.</summary>
        event DataAccessorErrorHandler NavigationTreeDefinitionListRetrieveError;
    }
}

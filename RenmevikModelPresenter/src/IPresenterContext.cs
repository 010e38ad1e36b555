using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// What the screens reach the content through: caches, factories, managers; as a session
    /// context, its session manager and library session.
    /// </summary>
    public interface IPresenterContext : ISessionContext
    {
        IGlobalCacheManager GlobalCacheManager { get; }
        ILocationManager LocationManager { get; }
        IEditionContextFactory EditionContextFactory { get; }
        ISessionManager SessionManager { get; }
        IMediaManager MediaManager { get; }
        INavigationManager NavigationManager { get; }
        IFreezeManager FreezeManager { get; }
        ILibrarySession LibrarySession { get; }
        IPresenterItemRetrieverFactory PresenterItemRetrieverFactory { get; }
        IDataUpdaterFactory DataUpdaterFactory { get; }
        ILibraryDataRetrieverFactory LibraryDataRetrieverFactory { get; }
        IWebUrlBuilder WebUrlBuilder { get; }
        IPlaylistManager PlaylistManager { get; }
        IErrorManager ErrorManager { get; }
        SearchContext SearchContext { get; }
        IFilter.FilterSourceFlags DocumentFilterSourceFlag { get; }
        bool DocumentIsTarget { get; }
        System.Globalization.CultureInfo UICulture { get; }
        System.Globalization.CultureInfo Culture { get; }

        /// <summary>
        /// True for the web (remote) content, false for the local library.
        /// </summary>
        bool IsWeb { get; }
        bool IsEmbedded { get; }

        void ResetDocumentIsTarget(bool documentIsTarget);
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// What the screens reach the content through: caches, factories, managers.
    /// </summary>
    public interface IPresenterContext
    {
        IGlobalCacheManager GlobalCacheManager { get; }
        ILocationManager LocationManager { get; }
        SearchContext SearchContext { get; }

        /// <summary>
        /// True for the web (remote) content, false for the local library.
        /// </summary>
        bool IsWeb { get; }
    }
}

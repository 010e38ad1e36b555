using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Holds the global caches of presenter items.
    /// </summary>
    public interface IGlobalCacheManager
    {
        Renmevik.Model.PresenterCommon.ICommonPresenterDataGlobalCache PresenterDataGlobalCache { get; }
        IPresenterItemFactory PresenterItemFactory { get; }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A collection of matches.
    /// </summary>
    public interface IPresenterItemCollection : IPresenterItem
    {
        string WebUrl { get; }
        string LimitedSharingUrl { get; }
        bool HasPublicReadAccess { get; }
        bool IsBrowsable { get; }
    }
}

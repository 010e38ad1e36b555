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
        IPresenterItemChannel ParentChannel { get; }
        string WebUrl { get; }
        string LimitedSharingUrl { get; }
        bool HasPublicReadAccess { get; }
        bool IsBrowsable { get; }
        bool IsSynchronized { get; }
        Renmevik.DCPSecurity.Base.UserCollectionRights UserCollectionBond { get; }

        /// <summary>
        /// The ids of the collection's promoted matches; null until known.
        /// </summary>
        List<long> PromotionalMatchIdList { get; }

        /// <summary>
        /// Marks the given matches promoted or not promoted in the collection.
        /// </summary>
        void UpdatePromotionalMatchIdList(long[] matchIdList, bool promoted);
        void DeleteCollection();
    }
}

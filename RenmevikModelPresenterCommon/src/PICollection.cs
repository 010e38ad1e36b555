/*
 * An abstract presenter item for a collection whose lazily fetched data sits in the protected
 * fields. Each public property first calls its matching protected Get* method and reads the field
 * only when that method answers true; otherwise it returns null or false. Children come from
 * m_presenterItems, which the derived item creates and fills through its AddChild/InsertChild
 * members. ParentChannel falls back from the parent item to the global cache, keyed by the
 * collection's pool id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A collection as a presenter item, with its matches as children. Its data is held here and
    /// fetched on first read through the Get* methods of the derived item (each answers true
    /// when the data is there, else starts its fetch and answers false).
    /// </summary>
    public abstract class PICollection : PIBase, IPresenterItemCollection
    {
        #region Fields
        /// <summary>
        /// Stays null until the derived item creates it, so GetChildCount answers 0 and GetChild
        /// throws until then.
        /// </summary>
        protected ObservableCollection<IPresenterItem> m_presenterItems;
        /// <summary>
        /// The wrapper PresenterItems hands out; the derived item must set it together with
        /// m_presenterItems, or PresenterItems stays null while children exist.
        /// </summary>
        protected ReadOnlyObservableCollection<IPresenterItem> m_readOnlyPresenterItems;
        /// <summary>
        /// Null means not fetched; HasPublicReadAccess reads .Value only after
        /// GetHasPublicReadAccess answers true, so a derived Get* must set this before answering
        /// true or the read throws InvalidOperationException.
        /// </summary>
        protected bool? m_hasPublicReadAccess;
        /// <summary>
        /// Backs IsBrowsable under the same rule: GetContentAccessRight must fill it before
        /// answering true.
        /// </summary>
        protected bool? m_contentAccessChecked;
        protected string m_limitedSharingUrl;
        protected List<long> m_promotionalMatchIdList;
        protected ObservableCollection<UserInfo> m_seatedMemberList;
        protected UserCollectionRights m_userCollectionBond;
        #endregion

        #region IPresenterItem Members
        public abstract long Id { get; set; }
        public abstract string Name { get; set; }
        public abstract string Description { get; set; }
        public abstract string Thumbnail { get; set; }
        public abstract PresenterItemStateEnum State { get; }

        /// <summary>
        /// No separate creation date is kept: both dates read the one ModifiedDate value.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return ModifiedDate; }
        }

        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// A collection carries no keywords, matching IsKeywordListNull always being true.
        /// </summary>
        public KeywordList KeywordList
        {
            get { return null; }
        }

        public bool IsKeywordListNull
        {
            get { return true; }
        }

        public bool IsPlayable
        {
            get { return false; }
        }

        public override int GetChildCount()
        {
            return m_presenterItems == null ? 0 : m_presenterItems.Count;
        }

        public override IPresenterItem GetChild(int index)
        {
            // Throws the same exception type the indexer gives for a bad index, so callers see one
            // failure for "no list" and "index out of range".
            if (m_presenterItems == null)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return m_presenterItems[index];
        }
        #endregion

        #region Children
        /// <summary>
        /// The matches added to the collection; null before the first.
        /// </summary>
        public ReadOnlyObservableCollection<IPresenterItem> PresenterItems
        {
            get { return m_readOnlyPresenterItems; }
        }

        public abstract bool IsInvalidateRequired(CollectionBasic collectionBasic);
        public abstract void Invalidate(CollectionBasic collectionBasic);
        public abstract void AddChild(IPresenterItem item);
        public abstract void InsertChild(int index, IPresenterItem item);
        public abstract bool RemoveChild(IPresenterItem item);
        public abstract bool MoveChild(IPresenterItem item, int newIndex);
        public abstract void AddChild(IPresenterItem item, bool updateDB);
        public abstract bool RemoveChild(IPresenterItem item, bool updateDB);
        public abstract bool MoveChild(IPresenterItem item, int newIndex, bool updateDB);
        public abstract void InvalidateData(PresenterItemInvalidateEnum invalidateFlags);
        #endregion

        #region IPresenterItemCollection Members
        /// <summary>
        /// The channel of the collection: its parent, else the cached channel of its pool.
        /// </summary>
        public IPresenterItemChannel ParentChannel
        {
            get
            {
                IPresenterItemChannel channel = Parent as IPresenterItemChannel;
                // The cache lookup needs a content reference, a context and a cache manager;
                // without any of them the result is null. FindOrCreatePresenterItem may also
                // return an item that is not a channel, which the cast turns into null.
                if (channel == null && ContentReference != null && PresenterContext != null && PresenterContext.GlobalCacheManager != null)
                {
                    channel = PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(ContentReference.PoolId)) as IPresenterItemChannel;
                }
                return channel;
            }
        }

        public abstract string WebUrl { get; }
        public abstract bool IsUpdatingData { get; }
        public abstract bool IsCommentable { get; set; }
        public abstract bool IsDownloadable { get; set; }
        public abstract bool IsEmbeddable { get; set; }
        public abstract bool IsSubscribable { get; set; }
        public abstract bool IsSynchronized { get; }

        public string LimitedSharingUrl
        {
            // Null while the URL is still being fetched, as well as when it is null.
            get { return GetLimitedSharingUrl() ? m_limitedSharingUrl : null; }
            protected set { m_limitedSharingUrl = value; }
        }

        public bool HasPublicReadAccess
        {
            // The && short-circuit keeps .Value from being read while the fetch is pending; the
            // property answers false then.
            get { return GetHasPublicReadAccess() && m_hasPublicReadAccess.Value; }
            protected set { m_hasPublicReadAccess = value; }
        }

        /// <summary>
        /// Whether the user may browse the collection (it is browsable and readable to him).
        /// </summary>
        public bool IsBrowsable
        {
            get { return GetContentAccessRight() && m_contentAccessChecked.Value; }
            protected set
            {
                // A bool? compared with a bool: the first set from null always differs, so it
                // always raises IsBrowsable.
                if (m_contentAccessChecked != value)
                {
                    m_contentAccessChecked = value;
                    RaisePropertyChanged("IsBrowsable");
                }
            }
        }

        public UserCollectionRights UserCollectionBond
        {
            get { return GetUserCollectionBond() ? m_userCollectionBond : null; }
            protected set { m_userCollectionBond = value; }
        }

        public ObservableCollection<UserInfo> SeatedMemberList
        {
            get { return GetSeatedMemberList() ? m_seatedMemberList : null; }
            protected set { m_seatedMemberList = value; }
        }

        public List<long> PromotionalMatchIdList
        {
            get { return GetPromotionalMatchIdList() ? m_promotionalMatchIdList : null; }
            protected set { m_promotionalMatchIdList = value; }
        }

        /// <summary>
        /// Keeps the list of promoted matches in step with a promotion (or its end) made on the
        /// server.
        /// </summary>
        public void UpdatePromotionalMatchIdList(long[] matchIdList, bool promoted)
        {
            // Before the list is fetched there is nothing to keep in step, and no change is
            // raised.
            if (m_promotionalMatchIdList == null || matchIdList == null)
            {
                return;
            }
            foreach (long matchId in matchIdList)
            {
                // Example: the list holds [5, 7]. Promoting [5, 9] adds only 9, giving [5, 7, 9];
                // the Contains check keeps 5 from being added twice. Ending the promotion of [5,
                // 8] then removes 5, and removing the absent 8 changes nothing, giving [7, 9].
                if (promoted && !m_promotionalMatchIdList.Contains(matchId))
                {
                    m_promotionalMatchIdList.Add(matchId);
                }
                else if (!promoted)
                {
                    m_promotionalMatchIdList.Remove(matchId);
                }
            }
            // Raised after every pass over the ids, even when no id was added or removed.
            RaisePropertyChanged("PromotionalMatchIdList");
        }

        /// <summary>
        /// A remote collection is deleted on the web site, not from the app.
        /// </summary>
        public virtual void DeleteCollection()
        {
            // Always throws unless a derived item overrides it.
            throw new NotSupportedException("PICollection.DeleteCollection");
        }

        protected abstract bool GetHasPublicReadAccess();
        protected abstract bool GetUserCollectionBond();
        protected abstract bool GetLimitedSharingUrl();
        protected abstract bool GetSeatedMemberList();
        protected abstract bool GetPromotionalMatchIdList();
        protected abstract bool GetContentAccessRight();
        #endregion
    }
}

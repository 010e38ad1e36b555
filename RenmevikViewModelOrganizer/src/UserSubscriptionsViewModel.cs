/*
 * Loads the logged-in user's channel and collection access records through a retriever. It exposes
 * them as channel groups for display and as a flat list for download-right checks. Loading starts
 * on activation, when HasDownloadRightsOn is called before data exists, or when the login state
 * changes while activated. Retrieve clears earlier data and, if a user is logged in, attaches to
 * the retriever's two events; whichever handler fires detaches both. Populate groups records by
 * channel into SubscriptionGroup objects holding SubscribedChannel or SubscribedCollection
 * wrappers, which look up their presenter items in the global cache on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// m_subscriptions being null means nothing is loaded; that check decides whether IsActivated
    /// and HasDownloadRightsOn start a retrieval.
    /// </summary>
    public class UserSubscriptionsViewModel : DisposableViewModelBase, IUserSubscriptionsViewModel
    {
        public UserSubscriptionsViewModel(IPresenterContext presenterContext, IUserSubscriptionsDataRetriever userSubscriptionsRetriever)
        {
            m_presenterContext = Guard.ArgumentNull("sessionContext", presenterContext);
            m_userSubscriptionsRetriever = Guard.ArgumentNull("userSubscriptionsRetriever", userSubscriptionsRetriever);

            m_presenterContext.SessionManager.PropertyChanged += OnSessionManagerPropertyChanged;
        }

        public ISubscriptionGroup[] SubscriptionGroups
        {
            // Returns a copy, so callers can't change the held groups.
            get { return m_subscriptionGroups.ToArray(); }
        }

        public bool IsRetrieving 
        {
            get { return m_isRetrieving; }
            private set
            {
                if (value == m_isRetrieving)
                {
                    return;
                }

                m_isRetrieving = value;
                RaisePropertyChanged("IsRetrieving");
            }
        }

        public bool IsActivated
        {
            get { return m_activated; }
            // Deactivating only records the state and doesn't stop a running retrieval. Activating
            // reuses loaded data and retrieves only when none is held.
            set
            {
                if (m_activated == value)
                {
                    return;
                }

                m_activated = value;

                if (!m_activated)
                {
                    return;
                }

                if (m_subscriptions == null)
                {
                    Retrieve();
                }
            }
        }


        /// <summary>
        /// Until data is loaded the answer is false, and a retrieval is started unless one is
        /// already running, so callers must ask again once the data arrives.
        /// </summary>
        public bool HasDownloadRightsOn(IPresenterItemMatch match)
        {
            if (m_subscriptions == null)
            {
                if (!m_isRetrieving)
                {
                    Retrieve();
                }

                return false;
            }

            // The collection id comes from the match's Parent, and the channel id from the parent
            // of its ParentCollection.
            long collectionId = match.Parent.Id;
            long channelId = match.ParentCollection.Parent.Id;

            // A collection-level record is checked first and, when found, decides alone: with
            // collection rights 0 and channel rights 128 the result is false.
            ChannelAndCollectionAccessInfo accessInfo = m_subscriptions.Find(delegate(ChannelAndCollectionAccessInfo x) { return x.CollectionId == collectionId && x.IsCollectionAccess; });

            if (accessInfo != null)
            {
                // The download bit is tested by mask: rights 130 give 130 & 128 = 128, so true;
                // rights 127 give 0, so false.
                return (accessInfo.AccessRightsValueAsLong & DownloadAccessRight) != 0;
            }
            
            // Without a collection record, the channel-level record decides; no record at all
            // means false.
            accessInfo = m_subscriptions.Find(delegate(ChannelAndCollectionAccessInfo x) { return x.ChannelId == channelId && x.IsChannelAccess; });

            return accessInfo != null && (accessInfo.AccessRightsValueAsLong & DownloadAccessRight) != 0;
        }

        #region Methods

        /// <summary>
        /// Removing the retriever handlers is harmless when none are attached, since removing an
        /// absent delegate does nothing.
        /// </summary>
        protected override void DisposeDerived()
        {
            m_presenterContext.SessionManager.PropertyChanged -= OnSessionManagerPropertyChanged;
            m_userSubscriptionsRetriever.UserSubscriptionsError -= OnUserSubscriptionsRetrievalError;
            m_userSubscriptionsRetriever.UserSubscriptionsRetrieved -= OnUserSubscriptionsRetrieved;
            if (m_subscriptionGroups != null)
            {
                m_subscriptionGroups.Clear();
                m_subscriptionGroups = null;
            }

            base.DisposeDerived();
        }

        /// <summary>
        /// Nulling the flat list marks the data as not loaded. The group change is raised only when
        /// groups were actually cleared.
        /// </summary>
        protected void Reset()
        {
            m_subscriptions = null;

            if (m_subscriptionGroups.Count > 0)
            {
                m_subscriptionGroups.Clear();

                RaisePropertyChanged("SubscriptionGroups");
            }
        }

        protected void Retrieve()
        {
            // Old data is cleared first, so a logged-out user ends with no subscriptions, and
            // IsRetrieving is not set.
            Reset();

            if (!m_presenterContext.SessionManager.IsUserLoggedIn)
            {
                return;
            }

            IsRetrieving = true;
                        
            // Handlers are attached for this request only; both are removed by whichever of the
            // two fires.
            m_userSubscriptionsRetriever.UserSubscriptionsError += OnUserSubscriptionsRetrievalError;
            m_userSubscriptionsRetriever.UserSubscriptionsRetrieved += OnUserSubscriptionsRetrieved;

            m_userSubscriptionsRetriever.RetrieveUserSubscriptions(m_presenterContext.SessionManager);
        }

        /// <summary>
        /// Groups are matched by channel id with a linear search, and the first record for a
        /// channel names its group. Channel-access records become SubscribedChannel and all others
        /// SubscribedCollection: records (5, channel), (5, collection 9), (7, collection 3) give
        /// group 5 with two entries and group 7 with one. Existing groups are added to, which is
        /// why Retrieve resets first.
        /// </summary>
        protected void Populate(IEnumerable<ChannelAndCollectionAccessInfo> userSubscriptions)
        {
            foreach (ChannelAndCollectionAccessInfo item in userSubscriptions)
            {
                long channelId = item.ChannelId;

                SubscriptionGroup group = m_subscriptionGroups.Find(delegate(ISubscriptionGroup x) { return x.Id == channelId; }) as SubscriptionGroup;

                if (group == null)
                {
                    group = new SubscriptionGroup(item.ChannelName, item.ChannelId);
                    m_subscriptionGroups.Add(group);
                }

                ISubscribedContent content = null;
                if (item.IsChannelAccess)
                {
                    content = new SubscribedChannel(item, m_presenterContext);
                }
                else
                {
                    content = new SubscribedCollection(item, m_presenterContext);
                }

                group.AddSubscription(content);
            }

            RaisePropertyChanged("SubscriptionGroups");
        }

        protected void OnUserSubscriptionsRetrieved(IEnumerable<ChannelAndCollectionAccessInfo> userSubscriptions)
        {
            m_userSubscriptionsRetriever.UserSubscriptionsError -= OnUserSubscriptionsRetrievalError;
            m_userSubscriptionsRetriever.UserSubscriptionsRetrieved -= OnUserSubscriptionsRetrieved;

            // A non-null list marks the data as loaded for HasDownloadRightsOn and IsActivated.
            m_subscriptions = new List<ChannelAndCollectionAccessInfo>(userSubscriptions);

            Populate(userSubscriptions);

            IsRetrieving = false;
            m_isRetrieved = true;
        }

        /// <summary>
        /// The flat list stays null, so the next activation or rights check retries.
        /// </summary>
        protected void OnUserSubscriptionsRetrievalError(Exception exception)
        {
            m_userSubscriptionsRetriever.UserSubscriptionsError -= OnUserSubscriptionsRetrievalError;
            m_userSubscriptionsRetriever.UserSubscriptionsRetrieved -= OnUserSubscriptionsRetrieved;

            IsRetrieving = false;
        }

        private void OnSessionManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A login change discards the data. It is reloaded now only while activated, otherwise
            // on the next activation or rights check.
            if (BindableObject.IsProperty(sender, e, "IsUserLoggedIn"))
            {
                Reset();

                if (m_activated)
                {
                    Retrieve();
                }
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Bit tested in AccessRightsValueAsLong for the download right.
        /// </summary>
        const long DownloadAccessRight = 128L;

        IPresenterContext m_presenterContext;
        List<ISubscriptionGroup> m_subscriptionGroups = new List<ISubscriptionGroup>();
        List<ChannelAndCollectionAccessInfo> m_subscriptions;
        IUserSubscriptionsDataRetriever m_userSubscriptionsRetriever;

        bool m_isRetrieving;
        bool m_isRetrieved;
        bool m_activated;

        #endregion
    }

    /// <summary>
    /// Holds one channel's name and id plus the subscriptions Populate adds; Subscriptions returns
    /// a copy.
    /// </summary>
    class SubscriptionGroup : ISubscriptionGroup
    {
        public SubscriptionGroup(string name, long id)
        {
            this.Name = name;
            this.Id = id;
        }

        #region Properties

        public string Name { get; private set; }
        public long Id { get; private set; }
        public ISubscribedContent[] Subscriptions { get { return m_subscriptions.ToArray(); } }

        #endregion

        #region Members

        List<ISubscribedContent> m_subscriptions = new List<ISubscribedContent>();


        #endregion

        #region Methods

        internal void AddSubscription(ISubscribedContent content)
        {
            m_subscriptions.Add(content);
        }

        #endregion
    }

    /// <summary>
    /// Wraps one access record as a collection subscription. Logo is the channel's logo url, and
    /// CanAccess and HasExpired read the record's access and subscription state.
    /// </summary>
    class SubscribedCollection : ISubscribedCollection
    {
        public SubscribedCollection(ChannelAndCollectionAccessInfo subscriptionInfo, IPresenterContext presenterContext)
        {
            m_collectionInfo = subscriptionInfo;
            m_presenterContext = presenterContext;
        }

        #region Properties

        public long Id { get { return m_collectionInfo.CollectionId; } }
        public string Name { get { return m_collectionInfo.CollectionName; } }
        public string Logo { get { return m_collectionInfo.ChannelLogoUrl; } }
        public long ChannelId { get { return m_collectionInfo.ChannelId; } }
        public bool CanAccess { get { return m_collectionInfo.Access != ChannelAndCollectionAccessInfo.AccessEnum.NoAccess; } }
        public bool HasExpired { get { return m_collectionInfo.SubscriptionState == ChannelAndCollectionAccessInfo.SubscriptionStateEnum.Expired; } }

        public IPresenterItemCollection PresenterItemCollection
        {
            get
            {
                if (m_presenterContext == null)
                {
                    return null;
                }

                // The reference pairs the channel and collection ids. The cache returns an
                // existing item or creates one, and the cast gives null when that item is not a
                // collection.
                DCPReference dcpRef = new DCPReference(this.ChannelId, this.Id);
                
                return m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(dcpRef) as IPresenterItemCollection;
            }
        }

        public IPresenterItem PresenterItem { get { return this.PresenterItemCollection; } }

        #endregion

        #region Members

        ChannelAndCollectionAccessInfo m_collectionInfo;
        IPresenterContext m_presenterContext;

        #endregion
    }

    /// <summary>
    /// Wraps one channel-level access record; collections added through AddCollection share its
    /// presenter context.
    /// </summary>
    class SubscribedChannel : ISubscribedChannel
    {        
        #region Constructors

        public SubscribedChannel(ChannelAndCollectionAccessInfo subscriptionInfo, IPresenterContext presenterContext)
        {
            m_channelInfo = subscriptionInfo;
            m_presenterContext = presenterContext;
        }

        #endregion

        #region Properties

        public long Id { get { return m_channelInfo.ChannelId; } }
        public string Name { get { return m_channelInfo.ChannelName; } }
        public string Logo { get { return m_channelInfo.ChannelLogoUrl; } }
        public bool CanAccess { get { return m_channelInfo.Access != ChannelAndCollectionAccessInfo.AccessEnum.NoAccess; } }
        public bool HasExpired { get { return m_channelInfo.SubscriptionState == ChannelAndCollectionAccessInfo.SubscriptionStateEnum.Expired; } }
        public ISubscribedCollection[] SubscribedCollections { get { return m_collections.ToArray(); } }

        public IPresenterItemChannel PresenterItemChannel
        {
            get
            {
                if (m_presenterContext == null)
                {
                    return null;
                }

                // The reference is built from the channel id alone, and the cast gives null when
                // the cached item is not a channel.
                Library.Base.DCPReference dcpRef = new Library.Base.DCPReference(this.Id);

                return m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(dcpRef) as IPresenterItemChannel;
            }
        }

        public IPresenterItem PresenterItem { get { return this.PresenterItemChannel; } }
        #endregion

        #region Methods

        internal void AddCollection(ChannelAndCollectionAccessInfo collectionInfo)
        {
            m_collections.Add(new SubscribedCollection(collectionInfo, m_presenterContext));
        }
        #endregion

        #region Members

        IPresenterContext m_presenterContext;
        ChannelAndCollectionAccessInfo m_channelInfo;
        List<ISubscribedCollection> m_collections = new List<ISubscribedCollection>();
        #endregion
    }
}

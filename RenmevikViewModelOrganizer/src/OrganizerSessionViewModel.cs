/*
 * Exposes the current channel and collection of a presenter context as bindable names, web URLs,
 * readiness flags and user-right flags. InitPresenterContext stores the context and subscribes to
 * its session and location managers; until it is called every property returns false or an empty
 * string. The current channel and collection are read lazily through two private getters that
 * cache the object and move a PropertyChanged handler onto it whenever its Id changes. Events from
 * the session manager, location manager, channel and collection become change notifications for
 * the dependent properties, so bindings re-read them and, through those getters, refresh the
 * caches.
 */
using System;
using System.ComponentModel;
using Renmevik.DCPSecurity.Base;


using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.Common;

namespace Renmevik.ViewModel.Organizer
{
    public class OrganizerSessionViewModel : ViewModelBase, IOrganizerSessionViewModel
    {
        #region Constructors
        /// <summary>
        /// Both caches start empty; the first read of CurrentPresenterItemChannel or
        /// CurrentPresenterItemCollection fills them.
        /// </summary>
        public OrganizerSessionViewModel()
            : base()
        {
            m_currentPresenterItemChannel = null;
            m_currentPresenterItemCollection = null;
        }
        #endregion

        /// <summary>
        /// With a null context nothing is subscribed, and the view model stays at its false and
        /// empty defaults.
        /// </summary>
        public void InitPresenterContext(IPresenterContext presenterContext)
        {
            m_presenterContext = presenterContext;

            RegisterSessionManagerPropertyChange();
            RegisterLocationManagerPropertyChange();
        }

        /// <summary>
        /// Returns the location manager's current channel and keeps the cache and its
        /// PropertyChanged subscription pointing at it. The handler is moved when either side is
        /// null or the Ids differ: cached Id 5 and current Id 7 unsubscribes from 5 and subscribes
        /// to 7, while two objects with Id 5 keep the cached one. With no context the result is
        /// null and any cached channel is dropped.
        /// </summary>
        private IPresenterItemChannel CurrentPresenterItemChannel
        {
            get
            {
                IPresenterItemChannel presenterItemChannel = null;
                if (m_presenterContext != null)
                {
                    presenterItemChannel = m_presenterContext.LocationManager.GetCurrentChannel();
                }
                if ((presenterItemChannel == null) ||
                    (m_currentPresenterItemChannel == null) ||
                    (m_currentPresenterItemChannel.Id != presenterItemChannel.Id))
                {
                    // Unsubscribing before the field is overwritten is what detaches the handler
                    // from the old channel; in the other order it would stay attached and that
                    // channel's events would still arrive here.
                    UnregisterPropertyChangeOnCurrentChannel();
                    m_currentPresenterItemChannel = presenterItemChannel;
                    RegisterPropertyChangeOnCurrentChannel();
                }
                return m_currentPresenterItemChannel;
            }
        }

        private void UnregisterPropertyChangeOnCurrentChannel()
        {
            if (m_currentPresenterItemChannel != null)
            {
                m_currentPresenterItemChannel.PropertyChanged -= new PropertyChangedEventHandler(CurrentChannel_PropertyChanged);
            }
        }

        private void RegisterPropertyChangeOnCurrentChannel()
        {
            if (m_currentPresenterItemChannel != null)
            {
                m_currentPresenterItemChannel.PropertyChanged += new PropertyChangedEventHandler(CurrentChannel_PropertyChanged);
            }
        }

        /// <summary>
        /// Same caching and resubscription scheme as CurrentPresenterItemChannel, applied to the
        /// location manager's current collection and its Id.
        /// </summary>
        private IPresenterItemCollection CurrentPresenterItemCollection
        {
            get
            {
                IPresenterItemCollection presenterItemCollection = null;
                if (m_presenterContext != null)
                {
                    presenterItemCollection = m_presenterContext.LocationManager.GetCurrentCollection();
                }
                if ((presenterItemCollection == null) ||
                    (m_currentPresenterItemCollection == null) ||
                    (m_currentPresenterItemCollection.Id != presenterItemCollection.Id))
                {
                    UnregisterPropertyChangeOnCurrentCollection();
                    m_currentPresenterItemCollection = presenterItemCollection;
                    RegisterPropertyChangeOnCurrentCollection();
                }
                return m_currentPresenterItemCollection;
            }
        }

        private void UnregisterPropertyChangeOnCurrentCollection()
        {
            if (m_currentPresenterItemCollection != null)
            {
                m_currentPresenterItemCollection.PropertyChanged -= new PropertyChangedEventHandler(CurrentCollection_PropertyChanged);
            }
        }

        private void RegisterPropertyChangeOnCurrentCollection()
        {
            if (m_currentPresenterItemCollection != null)
            {
                m_currentPresenterItemCollection.PropertyChanged += new PropertyChangedEventHandler(CurrentCollection_PropertyChanged);
            }
        }

        #region Public Properties

        /// <summary>
        /// A CollectionId of 0 means the location is not inside a collection; with no context this
        /// is false.
        /// </summary>
        public bool IsInCollectionContext
        {
            get
            {
                return (m_presenterContext != null) && m_presenterContext.LocationManager.LocationContext.CollectionId != 0;
            }
        }

        /// <summary>
        /// Empty unless the location is in a collection context and that collection is browsable,
        /// so a non-browsable collection shows no name. Reading it may move the collection
        /// subscription through CurrentPresenterItemCollection.
        /// </summary>
        public string CurrentCollectionName
        {
            get
            {
                if (IsInCollectionContext && CanBrowseCollection)
                {
                    IPresenterItemCollection presenterItemCollection = CurrentPresenterItemCollection;
                    if (presenterItemCollection != null)
                    {
                        return presenterItemCollection.Name;
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Same gating as CurrentCollectionName: empty outside a collection context or when the
        /// collection is not browsable.
        /// </summary>
        public string CurrentCollectionWebUrl
        {
            get
            {
                if (IsInCollectionContext && CanBrowseCollection)
                {
                    IPresenterItemCollection presenterItemCollection = CurrentPresenterItemCollection;
                    if (presenterItemCollection != null)
                    {
                        return presenterItemCollection.WebUrl;
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Empty when there is no current channel; reading it also keeps the channel subscription
        /// up to date.
        /// </summary>
        public string CurrentChannelName
        {
            get
            {
                IPresenterItemChannel presenterItemChannel = CurrentPresenterItemChannel;
                if (presenterItemChannel != null)
                {
                    return presenterItemChannel.Name;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public string CurrentChannelWebUrl
        {
            get
            {
                IPresenterItemChannel presenterItemChannel = CurrentPresenterItemChannel;
                if (presenterItemChannel != null)
                {
                    return presenterItemChannel.WebUrl;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// True only when CurrentCollectionName is non-empty, so it is also false for a
        /// non-browsable collection.
        /// </summary>
        public bool IsCollectionNameRetrieved
        {
            get
            {
                return !String.IsNullOrEmpty(CurrentCollectionName);
            }
        }

        public bool IsChannelNameRetrieved
        {
            get
            {
                return !String.IsNullOrEmpty(CurrentChannelName);
            }
        }

        /// <summary>
        /// Checks in order: a context with user info, a non-empty channel name, and, inside a
        /// collection context, a non-empty collection name. For example, a user on a channel inside
        /// a non-browsable collection gets false, because CurrentCollectionName is empty there.
        /// </summary>
        public bool IsEditionContextReady
        {
            get
            {
                if ((m_presenterContext == null) || (m_presenterContext.SessionManager.UserInfo == null))
                {
                    return false;
                }
                if (String.IsNullOrEmpty(CurrentChannelName))
                {
                    return false;
                }
                if (IsInCollectionContext && String.IsNullOrEmpty(CurrentCollectionName))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns the channel rights' CanManageContent flag; a NotImplementedException from the
        /// UserChannelBond getter, a missing channel or null rights all give false.
        /// </summary>
        public bool CanManageContent
        {
            get
            {
                IPresenterItemChannel presenterItemChannel = CurrentPresenterItemChannel;
                if (presenterItemChannel != null)
                {
                    UserChannelRights userChannelRights = null;
                    try
                    {
                        userChannelRights = presenterItemChannel.UserChannelBond;
                    }
                    catch (System.NotImplementedException)
                    {
                        return false;
                    }
                    if (userChannelRights != null)
                    {
                        return userChannelRights.CanManageContent;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// False when there is no current channel or its rights are null; otherwise the rights'
        /// CanDeleteMatch flag.
        /// </summary>
        public bool CanDeleteMatchFromPool
        {
            get
            {
                IPresenterItemChannel presenterItemChannel = CurrentPresenterItemChannel;
                if (presenterItemChannel != null)
                {
                    UserChannelRights userChannelRights = presenterItemChannel.UserChannelBond;
                    if (userChannelRights != null)
                    {
                        return userChannelRights.CanDeleteMatch;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same shape as CanDeleteMatchFromPool, reading the rights' CanDefineKeyword flag.
        /// </summary>
        public bool CanDefineKeywordInPool
        {
            get
            {
                IPresenterItemChannel presenterItemChannel = CurrentPresenterItemChannel;
                if (presenterItemChannel != null)
                {
                    UserChannelRights userChannelRights = presenterItemChannel.UserChannelBond;
                    if (userChannelRights != null)
                    {
                        return userChannelRights.CanDefineKeyword;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Any collection context allows sharing regardless of rights; outside one, the channel
        /// rights' CanShareChannelContext flag decides, and no channel or no rights gives false.
        /// </summary>
        public bool CanShareContentContext
        {
            get
            {
                if (IsInCollectionContext)
                {
                    return true;
                }
                IPresenterItemChannel presenterItemChannel = CurrentPresenterItemChannel;
                if (presenterItemChannel != null)
                {
                    UserChannelRights userChannelRights = presenterItemChannel.UserChannelBond;
                    if (userChannelRights != null)
                    {
                        return userChannelRights.CanShareChannelContext;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the collection's own rights, not the channel's; false when there is no current
        /// collection or no rights.
        /// </summary>
        public bool CanRemoveMatchFromCollection
        {
            get
            {
                IPresenterItemCollection presenterItemCollection = CurrentPresenterItemCollection;
                if (presenterItemCollection != null)
                {
                    UserCollectionRights userCollectionRights = presenterItemCollection.UserCollectionBond;
                    if (userCollectionRights != null)
                    {
                        return userCollectionRights.CanRemoveMatch;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Also requires the collection's PromotionalMatchIdList to be non-null: rights allowing
        /// promotion with a null list still give false, which is why a change of that list is
        /// re-notified in CurrentCollection_PropertyChanged.
        /// </summary>
        public bool CanPromoteMatchInCollection
        {
            get
            {
                IPresenterItemCollection presenterItemCollection = CurrentPresenterItemCollection;
                if (presenterItemCollection != null)
                {
                    UserCollectionRights userCollectionRights = presenterItemCollection.UserCollectionBond;
                    System.Collections.Generic.List<long> promotionalMatchIdList = presenterItemCollection.PromotionalMatchIdList;
                    if ((userCollectionRights != null) && (promotionalMatchIdList != null))
                    {
                        return userCollectionRights.CanPromoteMatch;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reflects the current collection's IsBrowsable flag and gates CurrentCollectionName and
        /// CurrentCollectionWebUrl; false with no current collection.
        /// </summary>
        public bool CanBrowseCollection
        {
            get
            {
                IPresenterItemCollection presenterItemCollection = CurrentPresenterItemCollection;
                if (presenterItemCollection != null)
                {
                    return presenterItemCollection.IsBrowsable;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Protected so a subclass can subscribe again; each call adds one more handler to the
        /// session manager.
        /// </summary>
        protected void RegisterSessionManagerPropertyChange()
        {
            if (m_presenterContext != null)
            {
                m_presenterContext.SessionManager.PropertyChanged += new PropertyChangedEventHandler(SessionManager_PropertyChanged);
            }
        }

        protected void RegisterLocationManagerPropertyChange()
        {
            if (m_presenterContext != null)
            {
                m_presenterContext.LocationManager.PropertyChanged += new PropertyChangedEventHandler(LocationManager_PropertyChanged);
            }
        }

        /// <summary>
        /// Lists every channel-right property so one call refreshes them all after the channel or
        /// its rights change.
        /// </summary>
        private void NotifyNewRightsForChannel()
        {
            RaisePropertyChanged("CanManageContent");
            RaisePropertyChanged("CanDeleteMatchFromPool");
            RaisePropertyChanged("CanDefineKeywordInPool");
            RaisePropertyChanged("CanShareContentContext");
        }

        /// <summary>
        /// Collection-right counterpart of NotifyNewRightsForChannel.
        /// </summary>
        private void NotifyNewRightsForCollection()
        {
            RaisePropertyChanged("CanRemoveMatchFromCollection");
            RaisePropertyChanged("CanPromoteMatchInCollection");
        }
        #endregion

        #region Events Handlers

        /// <summary>
        /// A login change alters every right and the readiness check, while a UserInfo change only
        /// affects IsEditionContextReady; other properties are ignored.
        /// </summary>
        private void SessionManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "IsUserLoggedIn"))
            {
                NotifyNewRightsForChannel();
                NotifyNewRightsForCollection();
                RaisePropertyChanged("IsEditionContextReady");
            }
            else if (BindableObject.IsProperty(sender, e, "UserInfo"))
            {
                RaisePropertyChanged("IsEditionContextReady");
            }
        }

        /// <summary>
        /// On a new location the cached channel and collection may no longer be current, so both
        /// lose their handlers and are cleared before any notification. Bindings that re-read the
        /// notified properties then go through the caching getters, which subscribe to the new
        /// objects.
        /// </summary>
        private void LocationManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "LocationContext"))
            {
                UnregisterPropertyChangeOnCurrentChannel();
                UnregisterPropertyChangeOnCurrentCollection();
                m_currentPresenterItemChannel = null;
                m_currentPresenterItemCollection = null;
                NotifyNewRightsForChannel();
                NotifyNewRightsForCollection();
                RaisePropertyChanged("IsInCollectionContext");
                NotifyCurrentCollectionPropertyChanged();
                NotifyCurrentChannelPropertyChanged();
                RaisePropertyChanged("CanBrowseCollection");
                RaisePropertyChanged("CanShareContentContext");
            }
        }

        /// <summary>
        /// Rights changes refresh the channel-right properties; a Name or Id change refreshes the
        /// channel name, URL and readiness properties.
        /// </summary>
        private void CurrentChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "UserChannelBond"))
            {
                NotifyNewRightsForChannel();
            }
            else if (BindableObject.IsProperty(sender, e, "Name") || BindableObject.IsProperty(sender, e, "Id"))
            {
                NotifyCurrentChannelPropertyChanged();
            }
        }

        /// <summary>
        /// Each collection property maps to the bindable properties that read it; IsBrowsable also
        /// re-notifies the collection name group because CurrentCollectionName and
        /// CurrentCollectionWebUrl are empty for a non-browsable collection.
        /// </summary>
        private void CurrentCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "UserCollectionBond"))
            {
                NotifyNewRightsForCollection();
            }
            else if (BindableObject.IsProperty(sender, e, "PromotionalMatchIdList"))
            {
                RaisePropertyChanged("CanPromoteMatchInCollection");
            }
            else if (BindableObject.IsProperty(sender, e, "Name") || BindableObject.IsProperty(sender, e, "Id"))
            {
                NotifyCurrentCollectionPropertyChanged();
            }
            else if (BindableObject.IsProperty(sender, e, "IsBrowsable"))
            {
                RaisePropertyChanged("CanBrowseCollection");
                // Browsable state is displayed differently depending on the collection name or status as promotion...
                this.NotifyCurrentCollectionPropertyChanged();
            }
        }

        /// <summary>
        /// Groups the properties derived from the current channel's name and URL.
        /// </summary>
        private void NotifyCurrentChannelPropertyChanged()
        {
            RaisePropertyChanged("CurrentChannelName");
            RaisePropertyChanged("CurrentChannelWebUrl");
            RaisePropertyChanged("IsChannelNameRetrieved");
            // We need to say that the edition context has changed, and the user rights along with it.
            RaisePropertyChanged("IsEditionContextReady");
        }

        private void NotifyCurrentCollectionPropertyChanged()
        {
            RaisePropertyChanged("CurrentCollectionName");
            RaisePropertyChanged("CurrentCollectionWebUrl");
            RaisePropertyChanged("IsCollectionNameRetrieved");
            // We need to say that the edition context has changed, and the user rights along with it.
            RaisePropertyChanged("IsEditionContextReady");
        }
        #endregion

        #region Fields
        /// <summary>
        /// Null until InitPresenterContext; every property checks it before use.
        /// </summary>
        private IPresenterContext m_presenterContext;
        /// <summary>
        /// Cache of the channel that carries the CurrentChannel_PropertyChanged handler; replace it
        /// only through the caching getter or the location handler, so the handler is detached from
        /// the old object first.
        /// </summary>
        private IPresenterItemChannel m_currentPresenterItemChannel;
        /// <summary>
        /// Collection counterpart of the channel cache, carrying CurrentCollection_PropertyChanged.
        /// </summary>
        private IPresenterItemCollection m_currentPresenterItemCollection;
        #endregion

    }
}

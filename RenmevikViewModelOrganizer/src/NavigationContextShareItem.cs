/*
 * Presents the current navigation view (channel, collection, navigation and filter context) as a
 * bindable share item. Its title, subtitles, thumbnail and share code are computed on every read.
 * Init has to run first, because most getters dereference the presenter context and item counter
 * it stores. Several getters refresh a cached channel and collection from the location manager and
 * move PropertyChanged subscriptions onto them. Later changes on those objects are then re-raised
 * as changes of this item's own properties.
 */
using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.ViewModel.Presenter;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Settings;
using Renmevik.Library.Web;

namespace Renmevik.ViewModel.Organizer
{
    public class NavigationContextShareItem : BindableObject, IShareItem, INotifyPropertyChanged
    {
        public NavigationContextShareItem()
        {
        }

        /// <summary>
        /// Validates and stores the context, throwing ArgumentNullException when PresenterContext
        /// or its LibraryDataRetrieverFactory is null. The counter view model is stored unchecked,
        /// and SubTitle1 reads it for non-header items.
        /// </summary>
        public void Init( OrganizerInitParams organizerInitParams, IPresenterItemCounterViewModel presenterItemCounterViewModel)
        {
            if (organizerInitParams.PresenterContext == null)
            {
                throw new ArgumentNullException("Cannot Init with null PresenterContext in NavigationContextShareItem");
            }

            if ( organizerInitParams.PresenterContext.LibraryDataRetrieverFactory == null )
            {
                throw new ArgumentNullException("Cannot Init with null LibraryDataRetrieverFactory in NavigationContextShareItem");
            }

            m_presenterContext = organizerInitParams.PresenterContext;
            m_presenterItemCounterViewModel = presenterItemCounterViewModel;
        }

        /// <summary>
        /// The result is Header only when a presenter context exists and its navigation header has
        /// a non-empty keyword header. Otherwise, including before Init, it is NonNavItem. This
        /// choice switches SubTitle1 and SubTitle2 between plain navigation text and
        /// count-plus-context text.
        /// </summary>
        public ShareItemTypeEnum Type
        {
            get
            {
                if (m_presenterContext != null &&
                    !m_presenterContext.SearchContext.NavigationContext.NavigationHeader.KeywordHeader.IsEmpty)
                {
                    return ShareItemTypeEnum.Header;
                }

                return ShareItemTypeEnum.NonNavItem;
            }
        }

        public IPresenterItemChannel Channel
        {
            get
            {
                return CurrentPresenterItemChannel;
            }
        }

        /// <summary>
        /// Asks the location manager on every read and replaces the cache only when the channel
        /// went away, first appeared, or changed Id. For example, if Id 5 is cached and the manager
        /// returns Id 7, the handler is removed from 5, 7 is cached and then subscribed. If the
        /// manager returns a new object with Id 5, the old cached object is kept. Unsubscribing
        /// before reassigning matters because otherwise the old channel would keep raising this
        /// item's events.
        /// </summary>
        private IPresenterItemChannel CurrentPresenterItemChannel
        {
            get
            {
                IPresenterItemChannel currentPresenterItemChannel = null;
                if (m_presenterContext != null)
                {
                    currentPresenterItemChannel = m_presenterContext.LocationManager.GetCurrentChannel();
                }

                if (currentPresenterItemChannel == null ||    // Currently, there's no channel
                    m_currentPresenterItemChannel == null ||  // or there wasn't one a while ago or there's a different one
                    m_currentPresenterItemChannel.Id != currentPresenterItemChannel.Id)
                {
                    UnregisterPropertyChangeOnCurrentChannel();  // Then discard the other and use this one
                    m_currentPresenterItemChannel = currentPresenterItemChannel;
                    RegisterPropertyChangeOnCurrentChannel();
                }

                return m_currentPresenterItemChannel;
            }
        }

        private void UnregisterPropertyChangeOnCurrentChannel()
        {
            if (m_currentPresenterItemChannel != null)
            {
                m_currentPresenterItemChannel.PropertyChanged -= CurrentChannel_PropertyChanged;
            }
        }

        private void RegisterPropertyChangeOnCurrentChannel()
        {
            if (m_currentPresenterItemChannel != null)
            {
                m_currentPresenterItemChannel.PropertyChanged += CurrentChannel_PropertyChanged;
            }
        }

        /// <summary>
        /// Uses the same refresh rule as CurrentPresenterItemChannel, applied to the current
        /// collection. Its subscription goes to CurrentCollection_PropertyChanged, and a null
        /// current collection clears the cache and its handler.
        /// </summary>
        private IPresenterItemCollection CurrentPresenterItemCollection
        {
            get
            {
                IPresenterItemCollection currentPresenterItemCollection = null;
                if (m_presenterContext != null)
                {
                    currentPresenterItemCollection = m_presenterContext.LocationManager.GetCurrentCollection();
                }

                if (currentPresenterItemCollection == null ||             // Currently, there's no collection
                    m_currentPresenterItemCollection == null ||           // or there wasn't one a while ago or there's a different one
                    m_currentPresenterItemCollection.Id != currentPresenterItemCollection.Id)
                {
                    UnregisterPropertyChangeOnCurrentCollection();          // Then discard the other and use this one
                    m_currentPresenterItemCollection = currentPresenterItemCollection;
                    RegisterPropertyChangeOnCurrentCollection();
                }

                return m_currentPresenterItemCollection;
            }
        }

        private void UnregisterPropertyChangeOnCurrentCollection()
        {
            if (m_currentPresenterItemCollection != null)
            {
                m_currentPresenterItemCollection.PropertyChanged -= CurrentCollection_PropertyChanged;
            }
        }

        private void RegisterPropertyChangeOnCurrentCollection()
        {
            if (m_currentPresenterItemCollection != null)
            {
                m_currentPresenterItemCollection.PropertyChanged += CurrentCollection_PropertyChanged;
            }
        }

        /// <summary>
        /// Both sharing properties of a collection feed HasSocialNetworkView and Code, so a change
        /// to either re-raises both.
        /// </summary>
        private void CurrentCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsProperty(sender, e, "LimitedSharingUrl") ||
                IsProperty(sender, e, "HasPublicReadAccess"))
            {
                RaisePropertyChanged("HasSocialNetworkView");
                RaisePropertyChanged("Code");
            }
        }

        /// <summary>
        /// Maps channel changes onto this item's HasSocialNetworkView, Name and Thumbnail; other
        /// property names are ignored. Code is not raised here because it reads only the
        /// collection.
        /// </summary>
        private void CurrentChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsProperty(sender, e, "HasPublicReadAccess"))
            {
                RaisePropertyChanged("HasSocialNetworkView");
            }
            else if (IsProperty(sender, e, "Name"))
            {
                RaisePropertyChanged("Name");
            }
            else if (IsProperty(sender, e, "Thumbnail"))
            {
                RaisePropertyChanged("Thumbnail");
            }
        }

        #region IShareItem Members

        public IList<IPresenterItemCollection> CollectionList
        {
            get 
            {
                return null;  
            }
        }

        /// <summary>
        /// Formats the current channel's name into the library title resource. The result is empty
        /// when there is no channel, which includes before Init.
        /// </summary>
        public string Name
        {
            get
            {
                IPresenterItemChannel channel = CurrentPresenterItemChannel;
                if (channel != null)
                {
                    return string.Format(Resources.OrganizerViewModelStrings.IDS_TITLE_LIBRARY, channel.Name);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public string Thumbnail
        {
            get {
                IPresenterItemChannel channel = CurrentPresenterItemChannel;
                if (channel != null)
                {
                    return channel.Thumbnail;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// A collection takes precedence over the channel. It counts as shareable when publicly
        /// readable or when it has a non-empty limited sharing URL. Without a collection, only the
        /// channel's public read access decides, and with neither the result is false.
        /// </summary>
        public bool HasSocialNetworkView
        {
            get
            {
                IPresenterItemCollection collection = CurrentPresenterItemCollection;
                if (collection != null)       // We have a collection so check with its visibility properties
                {
                    return collection.HasPublicReadAccess || !string.IsNullOrEmpty(collection.LimitedSharingUrl);
                }
                else                          // We may only have a channel so check with its visibility properties
                {
                    IPresenterItemChannel channel = CurrentPresenterItemChannel;
                    if (channel != null)
                    {
                        return channel.HasPublicReadAccess;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Gives one of three outcomes. A private collection with a null LimitedSharingUrl gives an
        /// empty string. A private collection with a non-empty URL gives that URL with the content
        /// context bookmark appended. A public collection, a private one whose URL is an empty
        /// string, or no collection at all, gives the built content context web URL. This getter
        /// requires Init, since presenterContext is dereferenced unconditionally.
        /// </summary>
        public string Code
        {
            get
            {
                IPresenterContext presenterContext = m_presenterContext;
                IPresenterItemCollection collection = CurrentPresenterItemCollection;
                if (collection != null)     // We have a collection so check with its visibility properties to determine whether to display something
                {
                    if (!collection.HasPublicReadAccess &&
                        collection.LimitedSharingUrl == null)
                    {
                        return string.Empty;
                    }
                    else if (!collection.HasPublicReadAccess &&
                        !string.IsNullOrEmpty(collection.LimitedSharingUrl))
                    // Collection has limitedSharingUrl and no public access so append nav context using a web url compatible with old Renmevik front ends
                    {
                        // Use string functions for performance
                        string llsuString = collection.LimitedSharingUrl;
                        llsuString = presenterContext.WebUrlBuilder.AppendContentContextUrlBookmark(llsuString, null);
                        return llsuString;
                    }
                }

                // Use default url builder for new Renmevik front ends
                return presenterContext.WebUrlBuilder.BuildContentContextWebUrl(null);
            }
        }
        #endregion

        #region Command Implementation

        /// <summary>
        /// The flag properties are constants. Their setters ignore the value, so a two-way binding
        /// cannot change what the getters return.
        /// </summary>
        public bool Flag0 { get { return true; } set { } }

        public bool Flag1 { get { return false; } set { } }

        public bool Flag2 { get { return false; } set { } }

        public bool HasSubTitles { get { return true; } }

        public bool HasFlags { get { return false; } }

        public bool HasFlag0 { get { return false; } }

        public bool HasFlag1 { get { return false; } }

        public bool HasFlag2 { get { return false; } }

        public string Title { get { return Resources.OrganizerViewModelStrings.IDS_TXT_SHARE_SELECTION; } }

        /// <summary>
        /// For a header item, returns the navigation context text. Otherwise it formats an item
        /// count: the filter count when a filter is active, else the navigation path count. For
        /// example, with a filter active and FilterContextPresenterItemCount at 12, the count text
        /// for 12 is returned followed by " : ". The separator is added whenever navigation or a
        /// filter is active, so the SubTitle2 text reads as a continuation.
        /// </summary>
        public string SubTitle1
        {
            get
            {
                if(Type == ShareItemTypeEnum.Header)
                {
                    return m_presenterContext.SearchContext.NavigationContext.ToString();
                }
                else
                {
                    long count = 0;

                    if (m_presenterContext.SearchContext.FilterContext.HasFilter)
                    {
                        count = m_presenterItemCounterViewModel.FilterContextPresenterItemCount;
                    }
                    else
                    {
                        count = m_presenterItemCounterViewModel.NavigationPathPresenterItemCount;
                    }

                    string result = string.Format(Resources.OrganizerViewModelStrings.IDS_VIDEOS_COUNT, count);

                    if ( m_presenterContext.SearchContext.NavigationContext.HasNavigation || m_presenterContext.SearchContext.FilterContext.HasFilter)
                    {
                        result += " : ";
                    }

                    return result;
                }
            }
        }
        /// <summary>
        /// Returns null for header items, whose navigation text is already in SubTitle1. Otherwise
        /// a non-empty filter gets the filtered-by prefix, and ", " is placed between the two parts
        /// only when both are non-empty. Navigation N with filter F gives "N, &lt;prefix&gt; F"; F
        /// alone gives "&lt;prefix&gt; F"; neither gives an empty string.
        /// </summary>
        public string SubTitle2
        { 
            get
            {
                if (Type == ShareItemTypeEnum.Header)
                {
                    return null;
                }

                string navigation = m_presenterContext.SearchContext.NavigationContext.ToString();
                string filter = m_presenterContext.SearchContext.FilterContext.FormattedFilter;

                if (!string.IsNullOrEmpty(filter))
                {
                    filter = Resources.OrganizerViewModelStrings.IDS_FILTERED_BY + " " + filter;
                }
                if (!string.IsNullOrEmpty(navigation) && !string.IsNullOrEmpty(filter))
                {
                    navigation += ", ";
                }

                return navigation + filter;
            } 
        }
        public string FlagsTitle { get { return null; } }
        public string Flag0Text { get { return null; } }
        public string Flag1Text { get { return null; } }
        public string Flag2Text { get { return null; } }
        #endregion

        public void Update()
        {
        }

        #region PrivateMembers

        private IPresenterContext m_presenterContext;
        private IPresenterItemCounterViewModel m_presenterItemCounterViewModel;

        #region CurrentPresenterItemContainer

        /// <summary>
        /// These are the objects currently carrying this item's PropertyChanged handlers. Only the
        /// Current getters replace them, always unsubscribing the old one first.
        /// </summary>
        private IPresenterItemChannel m_currentPresenterItemChannel;
        private IPresenterItemCollection m_currentPresenterItemCollection;
        #endregion
        #endregion
    }
}

/*
 * Represents one collection of matches in a web presenter tree, loading its descriptive fields,
 * settings, rights and user data lazily from a web service. Getters such as Name, Description and
 * IsCommentable call a matching Get method. That method returns true when its cache is filled;
 * otherwise it starts one asynchronous request, sets an in-flight flag so repeated reads send no
 * duplicate requests, and returns false so the getter falls back to a default. Each completion
 * handler stores the reply through a notifying property, clears its flag and reports completion
 * for the affected property names. State combines those flags with which caches are filled.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;
using Renmevik.Model.Session;
using Renmevik.Model.PresenterCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Renmevik.Model.WebPresenter
{
    public class PICollection : Model.PresenterCommon.PICollection
    {
        /// <summary>
        /// Source of Description and, unless overridden, Name and Thumbnail. It is null until the
        /// constructor, Invalidate or the service reply supplies it, and a non-null value is what
        /// GetCollectionBasic treats as loaded.
        /// </summary>
        protected CollectionBasic m_collectionBasic;
        /// <summary>
        /// Holds the commentable, downloadable, embeddable and subscribable settings. The four
        /// setters below write into this instance and throw while it is null.
        /// </summary>
        protected CollectionExtended m_collectionExtended;
        /// <summary>
        /// Local override for Name. While it is non-empty, Name returns it and never triggers a
        /// CollectionBasic request.
        /// </summary>
        private string m_collectionName;
        /// <summary>
        /// Local override for Thumbnail, with the same precedence over the loaded data as the Name
        /// override.
        /// </summary>
        private string m_logoUrl;
        /// <summary>
        /// In-flight flags, one per remote resource. Each is set just before its request starts and
        /// cleared in its completion handler whether the reply succeeded or failed, so a failed
        /// load is retried on the next read.
        /// </summary>
        private bool m_isRetrievingCollectionBasic;
        private bool m_isRetrievingCollectionExtended;
        private bool m_isRetrievingHasPublicReadAccess;
        private bool m_isRetrievingUserCollectionBond;
        private bool m_isRetrievingLimitedSharingUrl;
        private bool m_isRetrievingSeatedMemberList;
        private bool m_isRetrievingPromoMatchList;
        private bool m_isRetrievingAccessRight;

        /// <summary>
        /// Leaves every field at its default. With both m_contentReference and m_collectionBasic
        /// null, reading Id throws PresenterModelException.
        /// </summary>
        protected internal PICollection()
        {
        }

        /// <summary>
        /// Builds the content reference from the pool and collection ids. Id and every service
        /// request below use that reference, so the argument must not be null.
        /// </summary>
        protected internal PICollection(CollectionBasic collectionBasic)
        {
            if (collectionBasic == null)
            {
                throw new Model.Presenter.PresenterModelException("Cannot create a PICollection with a null CollectionBasic.");
            }

            this.m_collectionBasic = collectionBasic;
            this.m_contentReference = new DCPReference(collectionBasic.ContentPoolId, collectionBasic.Id);
            // Setting the promo list to null keeps State below UpToDateAndRolandDataRetrieved
            // until GetPromotionalMatchIdList has filled it.
            this.m_promotionalMatchIdList = null;
        }

        /// <summary>
        /// True only when the argument has this item's Id and no CollectionBasic is cached yet. For
        /// example, an item with Id 42 and no data given a basic with Id 42 returns true, but once
        /// data is cached it returns false. Id is read before the cache check, so an item with
        /// neither source for Id throws here.
        /// </summary>
        public override bool IsInvalidateRequired(CollectionBasic collectionBasic)
        {
            return ((collectionBasic != null) && (collectionBasic.Id == this.Id) && (m_collectionBasic == null)) ? true : false;
        }

        /// <summary>
        /// Replaces the cached basic data even when some is already present, and raises change
        /// notifications through the CollectionBasic setter. It throws on null or on a different
        /// Id.
        /// </summary>
        public override void Invalidate(CollectionBasic collectionBasic)
        {
            if ((collectionBasic == null) || (collectionBasic.Id != this.Id))
            {
                throw new Model.Presenter.PresenterModelException("Cannot Invalidate PICollection. Wrong collectionBasic argument.");
            }

            this.CollectionBasic = collectionBasic;
        }

        /// <summary>
        /// The setter raises change events for the properties fed by basic data so that bound views
        /// re-read them. Name and Thumbnail still prefer their local overrides.
        /// </summary>
        internal CollectionBasic CollectionBasic
        {
            get
            {
                return this.m_collectionBasic;
            }
            set
            {
                this.m_collectionBasic = value;
                this.RaisePropertyChanged("Id");
                this.RaisePropertyChanged("Name");
                this.RaisePropertyChanged("Description");
                this.RaisePropertyChanged("Thumbnail");
                this.RaisePropertyChanged("IsBrowsable");
            }
        }

        /// <summary>
        /// The setter notifies the four setting properties; the service handler stores replies
        /// through it for the same reason.
        /// </summary>
        internal CollectionExtended CollectionExtended
        {
            get
            {
                return this.m_collectionExtended;
            }
            set
            {
                this.m_collectionExtended = value;
                this.RaisePropertyChanged("IsCommentable");
                this.RaisePropertyChanged("IsDownloadable");
                this.RaisePropertyChanged("IsEmbeddable");
                this.RaisePropertyChanged("IsSubscribable");
            }
        }

        // IPresenterItemCollection methods

        public override void AddChild(IPresenterItem item)
        {
            // Only match items are accepted. An item that already has a parent is rejected, so an
            // item never sits in two collections.
            IPresenterItemMatch itemMatch = item as IPresenterItemMatch;
            if (itemMatch == null)
            {
                throw new Model.Presenter.PresenterModelException("PICollection.AddChild: PIMatch expected");
            }

            if (item.Parent != null)
            {
                throw new Model.Presenter.PresenterModelException("PICollection.AddChild: item.Parent != null");
            }

            // The list and its read-only wrapper are created together on first use. The wrapper
            // views the same list, so later additions show through it.
            if (this.m_presenterItems == null)
            {
                this.m_presenterItems = new ObservableCollection<IPresenterItem>();
                this.m_readOnlyPresenterItems = new ReadOnlyObservableCollection<IPresenterItem>(this.m_presenterItems);
            }

            // Parent is assigned before the add, so handlers of the collection change already see
            // the item attached here.
            item.Parent = this;
            this.m_presenterItems.Add(item);

            this.NotifyPresenterItemAdded(item);
        }

        public override void InsertChild(int index, IPresenterItem item)
        {
            IPresenterItemMatch itemMatch = item as IPresenterItemMatch;
            if (itemMatch == null)
            {
                throw new Model.Presenter.PresenterModelException("PICollection.InsertChild: PIMatch expected");
            }

            if (item.Parent != null)
            {
                throw new Model.Presenter.PresenterModelException("PICollection.InsertChild: item.Parent != null");
            }

            if (this.m_presenterItems == null)
            {
                this.m_presenterItems = new ObservableCollection<IPresenterItem>();
                this.m_readOnlyPresenterItems = new ReadOnlyObservableCollection<IPresenterItem>(this.m_presenterItems);
            }

            item.Parent = this;
            // ObservableCollection.Insert accepts indices from 0 to Count inclusive. With three
            // children, index 3 appends, and 4 or -1 throws ArgumentOutOfRangeException.
            this.m_presenterItems.Insert(index, itemMatch);

            this.NotifyPresenterItemAdded(item);
        }

        public override bool RemoveChild(IPresenterItem item)
        {
            IPresenterItemMatch itemMatch = item as IPresenterItemMatch;
            if (itemMatch == null)
            {
                throw new Model.Presenter.PresenterModelException("PICollection.RemoveChild: PIMatch expected");
            }
            // Removing before any child was ever added throws rather than returning false.
            if (this.m_presenterItems == null)
            {
                throw new Model.Presenter.PresenterModelException("PICollection.RemoveChild: m_matches == null");
            }

            item.Parent = null;
            // The index is captured before Remove, because afterwards IndexOf would give -1. For
            // children [A, B, C], removing B reports index 1. An item not in the list makes Remove
            // return false, and no notification is sent.
            int index = m_presenterItems.IndexOf(itemMatch);
            bool res = this.m_presenterItems.Remove(itemMatch);
            if (res)
            {
                this.NotifyPresenterItemRemoved(item, index);
            }

            return res;
        }

        public override bool MoveChild(IPresenterItem item, int newIndex)
        {
            throw new NotImplementedException("PICollection.MoveChild()");
        }

        // IPresenterItemCollection database methods

        public override void AddChild(IPresenterItem item, bool updateDB)
        {
            throw new NotImplementedException("PICollection.AddChild(DB)");
        }

        public override bool RemoveChild(IPresenterItem item, bool updateDB)
        {
            throw new NotImplementedException("PICollection.RemoveChild(DB)");
        }

        public override bool MoveChild(IPresenterItem item, int newIndex, bool updateDB)
        {
            throw new NotImplementedException("PICollection.MoveChild(DB)");
        }

        // IPresenterItemCommon

        public override void InvalidateData(PresenterItemInvalidateEnum invalidateFlags)
        {
            // Only the Roland-data flag is acted on; other bits have no effect here.
            // GetUserCollectionBond and GetLimitedSharingUrl start a new request whenever their
            // cached field is null.
            if ((invalidateFlags & PresenterItemInvalidateEnum.FlagRolandData) != 0)
            {
                this.UserCollectionBond = null;
                this.LimitedSharingUrl = null;
            }
        }

        // IPresenterItem properties

        public override string WebUrl
        {
            get
            {
                // A development server yields a non-production link builder, so the link depends
                // on the session's current server. It is rebuilt on every read.
                bool isProduction = !DefaultServer.IsDevelopmentUrl(this.PresenterContext.SessionManager.Server);
                PermaLinkBuilder permaLinkBuilder = new PermaLinkBuilder(isProduction);
                return permaLinkBuilder.BuildPermaLink(this.ContentReference);
            }
        }

        public override long Id
        {
            get
            {
                // The content reference is preferred. The cached basic data is the fallback, and
                // with neither the getter throws.
                if (this.m_contentReference != null)
                {
                    return this.m_contentReference.CollectionId;
                }
                else if (this.m_collectionBasic != null)
                {
                    return m_collectionBasic.Id;
                }
                else
                {
                    throw new Presenter.PresenterModelException("PICollection.Id: No data");
                }
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override string Name
        {
            get
            {
                // A non-empty override wins. Otherwise the first read starts the load and returns
                // null while it is pending; the reply's change event for Name prompts views to
                // read again.
                if (!string.IsNullOrEmpty(m_collectionName))
                {
                    return m_collectionName;
                }

                if (GetCollectionBasic())
                {
                    return this.m_collectionBasic.Name;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Equal values are ignored to avoid redundant notifications. Setting null or an
                // empty string makes the getter fall back to the loaded name.
                if (m_collectionName == value)
                {
                    return;
                }

                m_collectionName = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public override string Description
        {
            get
            {
                // Same lazy pattern as Name without an override: null until the CollectionBasic
                // reply arrives, and still null if it failed.
                if (this.GetCollectionBasic())
                {
                    return this.m_collectionBasic.Description;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override string Thumbnail
        {
            get
            {
                // Mirrors Name: a non-empty logo URL wins, otherwise the loaded thumbnail is used
                // once available.
                if (!string.IsNullOrEmpty(m_logoUrl))
                {
                    return m_logoUrl;
                }

                if (GetCollectionBasic())
                {
                    return this.m_collectionBasic.Thumbnail;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Only real changes raise Thumbnail. Clearing the value restores the loaded
                // thumbnail.
                if (m_logoUrl == value)
                {
                    return;
                }

                m_logoUrl = value;
                this.RaisePropertyChanged("Thumbnail");
            }
        }

        // IPresenterItemCommon properties

        public override PresenterItemStateEnum State
        {
            get
            {
                // The checks are ordered, so any pending request wins over cache state. For
                // example, with basic, extended and bond loaded but the promo list null, the
                // result is UpToDate. With all four loaded and nothing pending, it is
                // UpToDateAndRolandDataRetrieved.
                if ((this.m_isRetrievingCollectionBasic) ||
                    (this.m_isRetrievingCollectionExtended) ||
                    (this.m_isRetrievingUserCollectionBond) ||
                    (this.m_isRetrievingLimitedSharingUrl) ||
                    (this.m_isRetrievingSeatedMemberList) ||
                    (this.m_isRetrievingPromoMatchList) ||
                    (this.m_isRetrievingAccessRight))
                {
                    return PresenterItemStateEnum.Updating;
                }
                else if ((this.m_collectionBasic == null) || (this.m_collectionExtended == null))
                {
                    // Either core cache missing counts as partial, even when user data is already
                    // present.
                    return PresenterItemStateEnum.PartiallyUpToDate;
                }
                else if ((this.m_userCollectionBond == null) || (this.m_promotionalMatchIdList == null))
                {
                    return PresenterItemStateEnum.UpToDate;
                }
                else
                {
                    return PresenterItemStateEnum.UpToDateAndRolandDataRetrieved;
                }
            }
        }

        public override bool IsUpdatingData
        {
            get
            {
                return false;
            }
        }

        public override bool IsCommentable
        {
            get
            {
                // False is returned both while loading and after a failed load, so a caller cannot
                // tell them apart from this value alone. State or the later change event
                // distinguishes them.
                if (this.GetCollectionExtended())
                {
                    return this.m_collectionExtended.IsCommentable;
                }

                return false;
            }
            set
            {
                // Changes only the cached CollectionExtended instance and raises the event; no
                // request is sent from here. Callers must wait until GetCollectionExtended has
                // returned true, or the setter throws.
                if (this.m_collectionExtended != null)
                {
                    this.m_collectionExtended.IsCommentable = value;
                    this.RaisePropertyChanged("IsCommentable");
                }
                else
                {
                    throw new Presenter.PresenterModelException("m_collectionExtended == null");
                }
            }
        }

        public override bool IsDownloadable
        {
            get
            {
                // Same load-or-false pattern as IsCommentable.
                if (this.GetCollectionExtended())
                {
                    return this.m_collectionExtended.IsDownloadable;
                }

                return false;
            }
            set
            {
                // Same precondition as the IsCommentable setter: the extended data must already be
                // loaded.
                if (this.m_collectionExtended != null)
                {
                    this.m_collectionExtended.IsDownloadable = value;
                    this.RaisePropertyChanged("IsDownloadable");
                }
                else
                {
                    throw new Presenter.PresenterModelException("m_collectionExtended == null");
                }
            }
        }

        public override bool IsEmbeddable
        {
            get
            {
                if (this.GetCollectionExtended())
                {
                    // The model spells the field IsEmbedable; this property exposes it as
                    // IsEmbeddable, which is also the name raised in notifications.
                    return this.m_collectionExtended.IsEmbedable;
                }

                return false;
            }
            set
            {
                // Writes the cached object's IsEmbedable and raises IsEmbeddable; it throws before
                // the extended data arrives.
                if (this.m_collectionExtended != null)
                {
                    this.m_collectionExtended.IsEmbedable = value;
                    this.RaisePropertyChanged("IsEmbeddable");
                }
                else
                {
                    throw new Presenter.PresenterModelException("m_collectionExtended == null");
                }
            }
        }

        public override bool IsSubscribable
        {
            get
            {
                // Same load-or-false pattern as the other setting getters.
                if (this.GetCollectionExtended())
                {
                    return this.m_collectionExtended.IsSubscribable;
                }

                return false;
            }
            set
            {
                // Same precondition as the other setting setters.
                if (this.m_collectionExtended != null)
                {
                    this.m_collectionExtended.IsSubscribable = value;
                    this.RaisePropertyChanged("IsSubscribable");
                }
                else
                {
                    throw new Presenter.PresenterModelException("m_collectionExtended == null");
                }
            }
        }

        public override bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        #region OnDemand

        /// <summary>
        /// Returns true only when the data is cached. False means a request has just been started
        /// or one is already pending; the result arrives through
        /// service_GetCollectionInfoCompleted.
        /// </summary>
        protected bool GetCollectionBasic()
        {
            // Load CollectionBasic
            if (this.m_collectionBasic != null)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingCollectionBasic)
            {
                return false;
            }

            // The flag is set before the call starts, so reads made while the request is
            // outstanding return false instead of issuing another one.
            m_isRetrievingCollectionBasic = true;
            
            // A fresh client is created per request with its handler attached. The request is
            // keyed by pool id, collection id and the session's security token.
            WebServiceClient service = WebServiceClient.Create();
            service.GetCollectionInfoCompleted += service_GetCollectionInfoCompleted;
            service.GetCollectionInfoAsync(base.ContentReference.PoolId, base.ContentReference.CollectionId, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_GetCollectionInfoCompleted(object sender, AsyncCompletedEventArgs<CollectionBasic> e)
        {
            // On error the cache stays null, so the next read requests again.
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                this.CollectionBasic = e.Result;
            }

            // The flag is cleared before the completion notice, so State no longer counts this
            // request when listeners react.
            m_isRetrievingCollectionBasic = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "Id", "Name", "Description", "Thumbnail", "IsBrowsable");
        }

        /// <summary>
        /// Same load-once pattern as GetCollectionBasic, for the extended settings.
        /// </summary>
        protected bool GetCollectionExtended()
        {
            // Load CollectionExtended
            if (this.m_collectionExtended != null)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingCollectionExtended)
            {
                return false;
            }

            this.m_isRetrievingCollectionExtended = true;

            WebServiceClient service = WebServiceClient.Create();
            service.GetCollectionExtendedInfoCompleted += service_GetCollectionExtendedInfoCompleted;
            service.GetCollectionExtendedInfoAsync(base.ContentReference.PoolId, base.ContentReference.CollectionId, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_GetCollectionExtendedInfoCompleted(object sender, AsyncCompletedEventArgs<CollectionExtended> e)
        {
            // A failed reply leaves m_collectionExtended null, and the setting getters keep
            // returning false.
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                this.CollectionExtended = e.Result;
            }

            // Cleared regardless of outcome so that a later read can retry.
            this.m_isRetrievingCollectionExtended = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "IsCommentable", "IsDownloadable", "IsEmbeddable", "IsSubscribable");
        }

        // General Rights

        protected override bool GetHasPublicReadAccess() 
        {
            // Load HasPublicReadAccess
            if (this.m_hasPublicReadAccess.HasValue)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingHasPublicReadAccess)
            {
                return false;
            }

            this.m_isRetrievingHasPublicReadAccess = true;

            WebServiceClient service = WebServiceClient.Create();
            service.HasPublicReadAccessRightsCompleted += service_HasPublicReadAccessRightsCompleted;
            // This request passes the whole content reference rather than separate pool and
            // collection ids.
            service.HasPublicReadAccessRightsAsync(this.ContentReference, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_HasPublicReadAccessRightsCompleted(object sender, AsyncCompletedEventArgs<bool> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                this.HasPublicReadAccess = e.Result;
            }

            // Cleared whether or not the reply failed, which allows a retry on the next call.
            this.m_isRetrievingHasPublicReadAccess = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "HasPublicReadAccess");
        }

         // User Data

        protected override bool GetUserCollectionBond()
        {
            // Load UserCollectionBond
            if (this.m_userCollectionBond != null)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingUserCollectionBond)
            {
                return false;
            }

            m_isRetrievingUserCollectionBond = true;

            WebServiceClient service = WebServiceClient.Create();
            service.GetUserCollectionBondCompleted += service_GetUserCollectionBondCompleted;
            service.GetUserCollectionBondAsync(base.ContentReference.PoolId, base.ContentReference.CollectionId, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_GetUserCollectionBondCompleted(object sender, AsyncCompletedEventArgs<Renmevik.DCPSecurity.Base.UserCollectionRights> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                // Stored through the property so its change notification is raised. A successful
                // bond together with the promo list moves State to UpToDateAndRolandDataRetrieved.
                this.UserCollectionBond = e.Result;
            }

            this.m_isRetrievingUserCollectionBond = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "UserCollectionBond");
        }

        protected override bool GetLimitedSharingUrl()
        {
            // Load LimitedSharingUrl
            if (this.m_limitedSharingUrl != null)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingLimitedSharingUrl)
            {
                return false;
            }

            m_isRetrievingLimitedSharingUrl = true;

            WebServiceClient service = WebServiceClient.Create();
            service.GetLimitedSharingUrlCompleted += service_GetLimitedSharingUrlCompleted;
            service.GetLimitedSharingUrlAsync(this.ContentReference, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_GetLimitedSharingUrlCompleted(object sender, AsyncCompletedEventArgs<string> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                // A successful reply is stored even when it is an empty string. Only null triggers
                // another request.
                this.LimitedSharingUrl = e.Result;
            }

            this.m_isRetrievingLimitedSharingUrl = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "LimitedSharingUrl");
        }

        protected override bool GetSeatedMemberList()
        {
            // Load SeatedMemberList
            if (this.m_seatedMemberList != null)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingSeatedMemberList)
            {
                return false;
            }

            m_isRetrievingSeatedMemberList = true;

            WebServiceClient service = WebServiceClient.Create();
            service.GetCollectionSeatedMemberListCompleted += service_GetCollectionSeatedMemberListCompleted;
            service.GetCollectionSeatedMemberListAsync(base.ContentReference.PoolId, base.ContentReference.CollectionId, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_GetCollectionSeatedMemberListCompleted(object sender, AsyncCompletedEventArgs<DCPSecurity.Base.UserInfo[]> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                Renmevik.DCPSecurity.Base.UserInfo[] userList = e.Result;
                // The reply array is copied in order into a new ObservableCollection, so the
                // stored list can raise change events later.
                ObservableCollection<Renmevik.DCPSecurity.Base.UserInfo> userCollection = new ObservableCollection<Renmevik.DCPSecurity.Base.UserInfo>();
                foreach (var item in userList)
                {
                    userCollection.Add(item);
                }

                this.SeatedMemberList = userCollection;
            }

            this.m_isRetrievingSeatedMemberList = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "SeatedMemberList");
        }

        protected override bool GetPromotionalMatchIdList()
        {
            // Load PromotionalMatchIdList
            if (this.m_promotionalMatchIdList != null)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingPromoMatchList)
            {
                return false;
            }

            m_isRetrievingPromoMatchList = true;

            WebServiceClient service = WebServiceClient.Create();
            service.GetPromoMatchesListInCollectionCompleted += service_GetPromoMatchesListInCollectionCompleted;
            service.GetPromoMatchesListInCollectionAsync(base.ContentReference.PoolId, base.ContentReference.CollectionId, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_GetPromoMatchesListInCollectionCompleted(object sender, AsyncCompletedEventArgs<long[]> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                // The id array is copied into a List<long>. A non-null list also satisfies State's
                // last check.
                this.PromotionalMatchIdList = new List<long>(e.Result);
            }

            this.m_isRetrievingPromoMatchList = false;

            this.NotifyPresenterItemRetrieveCompleted(this, error, "PromotionalMatchIdList");
        }

         // Content Access Right

        protected override bool GetContentAccessRight()
        {
            // Load ContentAccessRight
            if (this.m_contentAccessChecked.HasValue)
            {
                return true;
            }

            // Prevent sending multiple requests for the same content
            if (m_isRetrievingAccessRight)
            {
                return false;
            }

            m_isRetrievingAccessRight = true;

            WebServiceClient service = WebServiceClient.Create();
            service.CheckContentAccessCompleted += service_CheckContentAccessCompleted;
            service.CheckContentAccessAsync(base.ContentReference, this.PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        void service_CheckContentAccessCompleted(object sender, AsyncCompletedEventArgs<ContentAccessFlags> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (error == null)
            {
                ContentAccessFlags aFlags = e.Result;
                // Browsable requires both flags. For example, content that exists without a read
                // right gives false, and a read right on missing content also gives false.
                if (((aFlags & ContentAccessFlags.CONTENT_EXISTS) != 0) && ((aFlags & ContentAccessFlags.HAS_READ_ACCESS_RIGHT) != 0)) 
                {
                    this.IsBrowsable = true;
                }
                else
                {
                    this.IsBrowsable = false;
                }
            }

            // The flag is cleared on error as well, leaving IsBrowsable unchanged in that case.
            this.m_isRetrievingAccessRight = false;
            
            // Listeners receive the name CheckContentAccess here rather than a property name.
            this.NotifyPresenterItemRetrieveCompleted(this, error, "CheckContentAccess");
        }

        #endregion
    }
}

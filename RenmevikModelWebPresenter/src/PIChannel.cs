/*
 * Provides a channel presenter for the web that loads its data lazily from a web service. Each Get
 * method returns true when its cached value is already present. Otherwise it starts one
 * asynchronous request, sets a matching in-progress flag so that repeated calls do not start
 * duplicates, and returns false. The matching completion handler checks the result, stores it
 * through a property, clears the flag and notifies listeners with the names of the affected
 * properties. State reads these flags and cached fields to report loading, updating, partial or
 * loaded. Name and Thumbnail prefer locally set values and fall back to the fetched basic info.
 */
using System;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Implements the retrieval hooks of the base channel presenter with WebServiceClient calls,
    /// each authorised by the session's security token.
    /// </summary>
    public class PIChannel : PresenterCommon.PIChannel
    {
        /// <summary>
        /// Local overrides for Name and Thumbnail; null or empty means the getters fall back to the
        /// fetched ChannelBasic.
        /// </summary>
        private string m_channelName;
        private string m_logoUrl;

        /// <summary>
        /// Each flag is set before its request starts and cleared in its completion handler even
        /// when the request fails, so a failed fetch can be retried on the next access.
        /// </summary>
        private bool m_isAddingHeadline;
        private bool m_isRetrievingChannelBasic;
        private bool m_isRetrievingChannelExtended;
        private bool m_isRetrievingHasPublicReadAccess;
        private bool m_isRetrievingUserChannelBond;
        private bool m_isRetrievingChannelStatus;
        private bool m_isRetrievingSegmentKeywordManager;

        protected internal PIChannel()
        {
        }

        /// <summary>
        /// Hands an already retrieved ChannelBasic to the base constructor instead of fetching it
        /// later.
        /// </summary>
        protected internal PIChannel(ChannelBasic channelBasic)
            : base(channelBasic)
        {
        }

        public override string Name
        {
            get
            {
                if (!String.IsNullOrEmpty(m_channelName))
                    return m_channelName;
                else
                {
                    // Reading Name can start a fetch. While the request runs, GetChannelBasic
                    // returns false and the getter returns null; the completion handler later
                    // raises "Name" so bound views read it again.
                    if (GetChannelBasic())
                        return m_channelBasic.Name;
                    else
                        return null;
                }
            }

            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (m_channelName == value)
                    return;

                m_channelName = value;
                RaisePropertyChanged("Name");
            }
        }

        public override string Thumbnail
        {
            get
            {
                if (!String.IsNullOrEmpty(m_logoUrl))
                    return m_logoUrl;
                else
                {
                    // Same fallback as Name; the completion handler raises "Thumbnail" once the
                    // basic info arrives.
                    if (GetChannelBasic())
                        return m_channelBasic.Thumbnail;
                    else
                        return null;
                }
            }

            set
            {
                if (m_logoUrl == value)
                    return;

                m_logoUrl = value;
                RaisePropertyChanged("Thumbnail");
            }
        }

        public override string WebUrl
        {
            get
            {
                // The base URL type comes from the session's server on every read, and the
                // permalink is rebuilt each time rather than cached.
                bool isProductionBaseUrl = !DefaultServer.IsDevelopmentUrl(PresenterContext.SessionManager.Server);
                return (new PermaLinkBuilder(isProductionBaseUrl).BuildPermaLink(ContentReference));
            }
        }

        public override PresenterItemStateEnum State
        {
            get
            {
                // Only the basic, extended and user-bond fetches count as Loading; the other
                // fetches leave State unchanged. Loading is checked before UpdatingData, so it
                // wins when both apply.
                if (m_isRetrievingChannelBasic || m_isRetrievingChannelExtended || m_isRetrievingUserChannelBond)
                    return PresenterItemStateEnum.Loading;
                else
                {
                    if (m_isAddingHeadline)
                        return PresenterItemStateEnum.UpdatingData;
                    else
                    {
                        // Without both basic and extended info the channel is NotLoaded, even if
                        // other data has arrived.
                        if (m_channelBasic == null || m_channelExtended == null)
                            return PresenterItemStateEnum.NotLoaded;
                        else
                        {
                            // For example, with basic and extended info present but the user bond
                            // still null, State is Partial.
                            if (m_userChannelBond == null || m_presenterItems == null)
                                return PresenterItemStateEnum.Partial;
                            else
                                return PresenterItemStateEnum.Loaded;
                        }
                    }
                }
            }
        }

        public override bool IsUpdatingData
        {
            get { return m_isAddingHeadline; }
        }

        /// <summary>
        /// Reads m_channelBasic.Id, so the basic info must already be loaded before a headline is
        /// added.
        /// </summary>
        protected override void AddHeadlineDerived(string shareCode)
        {
            WebServiceClient service = WebServiceClient.Create();
            service.AddChannelHeadlineCompleted += new EventHandler<AsyncCompletedEventArgs>(service_AddChannelHeadlineCompleted);
            service.AddChannelHeadlineAsync(m_channelBasic.Id, shareCode, PresenterContext.SessionManager.SecurityToken);

            // Raising State lets observers switch to UpdatingData while the request runs.
            m_isAddingHeadline = true;
            RaisePropertyChanged("State");
        }

        private void service_AddChannelHeadlineCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A null result means the call succeeded; any other value is the error that is passed
            // on to listeners.
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);

            // The flag is cleared and State is raised whether or not the call failed, and then
            // completion is reported under "Headline".
            m_isAddingHeadline = false;
            RaisePropertyChanged("State");
            NotifyPresenterItemUpdateCompleted(this, error, "Headline");
        }

        protected override bool GetChannelBasic()
        {
            if (m_channelBasic != null)
                return true;

            if (m_isRetrievingChannelBasic)
                return false;

            // A PoolId of -1 leaves nothing to query: it returns false without setting the flag or
            // starting a request, so State stays NotLoaded.
            if (this.ContentReference.PoolId == -1)
                return false;

            m_isRetrievingChannelBasic = true;
            WebServiceClient service = WebServiceClient.Create();
            service.GetChannelInfoCompleted += new EventHandler<AsyncCompletedEventArgs<ChannelBasic>>(service_GetChannelInfoCompleted);
            service.GetChannelInfoAsync(this.ContentReference.PoolId, PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        private void service_GetChannelInfoCompleted(object sender, AsyncCompletedEventArgs<ChannelBasic> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult<ChannelBasic>(e);

            // On error ChannelBasic stays null, so the next access starts a new request.
            if (error == null)
                this.ChannelBasic = e.Result;

            m_isRetrievingChannelBasic = false;
            // Lists every property that is derived from the basic info, so all of them are
            // refreshed together.
            NotifyPresenterItemRetrieveCompleted(this, error, "Id", "Name", "Description", "Thumbnail");
        }

        protected override bool GetChannelExtended()
        {
            if (m_channelExtended != null)
                return true;

            if (m_isRetrievingChannelExtended)
                return false;

            // Unlike GetChannelBasic, this fetch does not check for a PoolId of -1.
            m_isRetrievingChannelExtended = true;
            WebServiceClient service = WebServiceClient.Create();
            service.GetChannelExtendedInfoCompleted += new EventHandler<AsyncCompletedEventArgs<Library.Base.ChannelExtended>>(service_GetChannelExtendedInfoCompleted);

            service.GetChannelExtendedInfoAsync(this.ContentReference.PoolId, PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        private void service_GetChannelExtendedInfoCompleted(object sender, AsyncCompletedEventArgs<Library.Base.ChannelExtended> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult<Library.Base.ChannelExtended>(e);

            if (error == null)
                this.ChannelExtended = e.Result;

            m_isRetrievingChannelExtended = false;
            NotifyPresenterItemRetrieveCompleted(this, error, "");
        }

        protected override bool GetHasPublicReadAccess()
        {
            // The field is compared with null, so null means not yet fetched, while a stored false
            // is a valid cached answer.
            if (m_hasPublicReadAccess != null)
                return true;

            if (m_isRetrievingHasPublicReadAccess)
                return false;

            m_isRetrievingHasPublicReadAccess = true;
            WebServiceClient service = WebServiceClient.Create();
            service.HasPublicReadAccessRightsCompleted += new EventHandler<AsyncCompletedEventArgs<bool>>(service_HasPublicReadAccessRightsCompleted);
            // Sends the whole ContentReference rather than only the PoolId.
            service.HasPublicReadAccessRightsAsync(this.ContentReference, PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        private void service_HasPublicReadAccessRightsCompleted(object sender, AsyncCompletedEventArgs<bool> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult<bool>(e);

            if (error == null)
                this.HasPublicReadAccess = e.Result;

            m_isRetrievingHasPublicReadAccess = false;
            NotifyPresenterItemRetrieveCompleted(this, error, "HasPublicReadAccess");
        }

        /// <summary>
        /// Caches the user's rights on this channel; while this runs, State reports Loading.
        /// </summary>
        protected override bool GetUserChannelBond()
        {
            if (m_userChannelBond != null)
                return true;

            if (m_isRetrievingUserChannelBond)
                return false;

            m_isRetrievingUserChannelBond = true;
            WebServiceClient service = WebServiceClient.Create();
            service.GetUserChannelBondCompleted += new EventHandler<AsyncCompletedEventArgs<UserChannelRights>>(service_GetUserChannelBondCompleted);
            service.GetUserChannelBondAsync(this.ContentReference.PoolId, PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        private void service_GetUserChannelBondCompleted(object sender, AsyncCompletedEventArgs<UserChannelRights> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult<UserChannelRights>(e);

            if (error == null)
                this.UserChannelBond = e.Result;

            m_isRetrievingUserChannelBond = false;
            NotifyPresenterItemRetrieveCompleted(this, error, "UserChannelBond");
        }

        protected override bool GetChannelStatus()
        {
            if (m_channelStatus != null)
                return true;

            if (m_isRetrievingChannelStatus)
                return false;

            m_isRetrievingChannelStatus = true;
            WebServiceClient service = WebServiceClient.Create();
            service.GetChannelStatusCompleted += service_GetChannelStatusCompleted;

            service.GetChannelStatusAsync(this.ContentReference.PoolId, PresenterContext.SessionManager.SecurityToken);

            return false;
        }

        private void service_GetChannelStatusCompleted(object sender, AsyncCompletedEventArgs<ChannelStatus> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult<ChannelStatus>(e);

            // On error the status is set to null, so the next GetChannelStatus call starts a new
            // request.
            if (error == null)
                this.ChannelStatus = e.Result;
            else
                this.ChannelStatus = null;

            m_isRetrievingChannelStatus = false;
            NotifyPresenterItemRetrieveCompleted(this, error, "ChannelStatus");
        }

        protected override bool GetSegmentKeywordManager()
        {
            if (m_segmentKeywordManager != null)
                return true;

            if (m_isRetrievingSegmentKeywordManager)
                return false;

            m_isRetrievingSegmentKeywordManager = true;

            // The request takes an edition context built for this channel by the factory, in place
            // of the pool id and the security token.
            var editionContext = m_presenterContext.EditionContextFactory.CreateChannelEditionContext(this);

            WebServiceClient service = WebServiceClient.Create();
            service.GetSegmentKeywordManagerCompleted += service_GetSegmentKeywordManagerCompleted;
            service.GetSegmentKeywordManagerAsync(editionContext);

            return false;
        }

        private void service_GetSegmentKeywordManagerCompleted(object sender, AsyncCompletedEventArgs<KeywordManagerRawItem[]> e)
        {
            Exception error = ErrorHelper.ValidateDataServiceWCFClientResult<KeywordManagerRawItem[]>(e);

            if (error == null)
                this.SegmentKeywordManager = new KeywordManager(e.Result);
            else
                this.SegmentKeywordManager = null;

            m_isRetrievingSegmentKeywordManager = false;
            NotifyPresenterItemRetrieveCompleted(this, error, "SegmentKeywordManager");
        }
    }
}

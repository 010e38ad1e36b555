using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Renmevik.Model.Session;
using Renmevik.Common;
using Renmevik.Model.WebSession;
using Renmevik.DCPSecurity.Base;
using Renmevik.DCPSecurity.DataObjects;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Synchronization
{
    /// <summary>
    /// Represents a myRenmevik subscription, linking Renmevik account and user data with external services and public libraries.
    /// </summary>
    public class myRenmevikSubscription : BindableObject, ImyRenmevikSubscription
    {

        public IComponentLogger Logger { get; set; }

        /// <summary>
        /// Initializes a new instance of the myRenmevikSubscription class.
        /// </summary>
        /// <param name="sessionManager">The session manager instance.</param>
        public myRenmevikSubscription(ISessionManager sessionManager)
        {
            // The session manager is required; every property getter dereferences it without a
            // null check.
            m_sessionManager = Guard.ArgumentNull("SessionManager", sessionManager);

            // Handlers are attached before the initial inference so later UserInfo changes are
            // tracked; they are never detached, so this object lives as long as the session
            // manager keeps the delegates.
            m_sessionManager.PropertyChanged += OnSessionManagerPropertyChanged;
            m_sessionManager.LoggedOut += OnSessionManagerLoggedOut;

            // When a user is already logged in at construction, subscription data is inferred at
            // once instead of waiting for a UserInfo change.
            if (m_sessionManager.UserInfo != null)
            {
                InferSubscriptionFromUserInfo();
            }
        }

        /// <summary>
        /// Gets or sets the settings object where subscription information will be stored.
        /// </summary>
        public ImyRenmevikSubscriptionSettings Settings
        {
            get
            {
                return m_settings;
            }

            set
            {
                m_settings = value;
                // Notifications are raised only while no channel status is held, because only then
                // do the derived properties read from the settings just replaced.
                if (m_channelStatus == null)
                {
                    RaisePropertyChanged("ChannelId");
                    RaisePropertyChanged("IsValid");
                    RaisePropertyChanged("CanCreateCollection");
                    RaisePropertyChanged("HasExpired");
                    RaisePropertyChanged("IsQuotaExceeded");
                    RaisePropertyChanged("ExpirationDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets Renmevik Account Id. When user is not logged in, Renmevik Account Id is returned from the settings.
        /// When user is logged in, Renmevik Account Id is retrieved from the <see cref="UserInfo"/> data.
        /// When set to a value different than the one present in <see cref="Settings"/> or the one retrieved from the <see cref="UserInfo"/>, it causes an Exception of type <see cref="InvalidOperationException"/>. 
        /// </summary>
        public int AccountId
        {
            get
            {
                // If user is logged in, then the AccountId has to come from user info
                if (m_sessionManager.UserInfo != null)
                {
                    return m_sessionManager.UserInfo.AccountId;
                }
                else
                {
                    return m_accountId;
                }
            }
            set
            {
                // If user is logged in, provided AccountId must be the same as what we have in UserInfo
                if (m_sessionManager.UserInfo != null && m_sessionManager.UserInfo.AccountId != value)
                {
                    throw new InvalidOperationException("myRenmevikSubscription: can not set an account Id different than the one retrieved in UserInfo");
                }

                // Assigning the same value does nothing, which also skips the TxManager update and
                // the notifications.
                if (m_accountId == value)
                {
                    return;
                }

                m_accountId = value;

                // Save in TX manger too.
                Model.LocalPresenter.TxManager.Instance.AccountId = value;

                // If user is not logged in, update the settings
                if (m_settings != null)
                {
                    m_settings.AccountId = m_accountId;
                    // The derived properties read from settings only while logged out, so only
                    // then can this assignment change them.
                    if (m_sessionManager.UserInfo == null)
                    {
                        RaisePropertyChanged("HasSubscription");
                        RaisePropertyChanged("ChannelId");
                        RaisePropertyChanged("IsValid");
                        RaisePropertyChanged("CanCreateCollection");
                        RaisePropertyChanged("HasExpired");
                        RaisePropertyChanged("IsQuotaExceeded");
                        RaisePropertyChanged("ExpirationDate");
                    }
                }

                RaisePropertyChanged("AccountId");
            }
        }

        /// <summary>
        /// Gets channel id.  When user is not logged in, channel id is returned from the settings.
        /// When user is logged in, channel id is retrieved from the <see cref="UserInfo"/> data.
        /// When set to a value different than the one present in <see cref="Settings"/> or the one retrieved from the <see cref="UserInfo"/>, it causes an Exception of type <see cref="InvalidOperationException"/>. 
        /// </summary>
        public long ChannelId
        {
            get 
            {
                // If user is logged in, then the channel has to come from user info
                if (m_sessionManager.UserInfo != null)
                {
                    return m_sessionManager.UserInfo.PersonalChannelId;
                }
                // Otherwise, get it from settings
                return m_settings == null ? -1 : m_settings.ChannelId;
            }

            protected set
            {
                // If user is logged in, provided ChannelId must be the same as what we have in UserInfo
                if (m_sessionManager.UserInfo != null && m_sessionManager.UserInfo.PersonalChannelId != value)
                {
                    throw new InvalidOperationException("myRenmevikSubscription: can not set a channel Id different than the one retrieved in UserInfo");
                }

                // Save in TX Manager too
                Model.LocalPresenter.TxManager.Instance.PersonalChannelId = value;

                // If user is not logged in, update the settings
                if (m_settings != null)
                {
                    m_settings.ChannelId = value;
                }

                RaisePropertyChanged("ChannelId");
            }
        }

        /// <summary>
        /// Gets whether a library is available in the current status, i.e.: user is logged in to myRenmevik and ChannelStatus has been retrieved.
        /// </summary>
        public bool IsConnectedTo
        {
            get
            {
                // Logged out is never connected, even if settings hold a subscription.
                if (m_sessionManager.UserInfo == null)
                {
                    return false;
                }

                // A logged-in user without a personal channel has no status to wait for, so that
                // case counts as connected.
                if (!HasSubscription)
                {
                    return true;
                }

                // Return true if the channel status has been retrieved
                return m_channelStatus != null;
            }
        }

        /// <summary>
        /// Gets whether user has a valid channel as personal library (subscription)
        /// When user is not logged in, information is returned from the settings.
        /// When user is logged in, information is retrieved from the <see cref="UserInfo"/> data.
        /// </summary>
        public bool HasSubscription
        {
            get
            {
                // When user is not logged in, has subscription is get from the settings
                if (m_sessionManager.UserInfo == null)
                {
                    if (m_settings == null)
                    {
                        return false;
                    }

                    return m_settings.HasSubscription;
                }

                // When user is logged in, has subscription is derived from ChannelId in User info
                return m_sessionManager.UserInfo.PersonalChannelId != -1;
            }
        }

        /// <summary>
        ///  Gets a reference to the current user info data object.
        /// </summary>
        public Renmevik.DCPSecurity.Base.UserInfo UserInfo
        {
            get
            {
                return m_sessionManager == null ? null : m_sessionManager.UserInfo;
            }
        }

        /// <summary>
        ///  Gets a reference to the current channel status data object.
        /// </summary>
        public ChannelStatus ChannelStatus
        {
            get
            {
                return m_channelStatus;
            }
        }

        /// <summary>
        /// Gets whether myRenmevik subscription is to-date and operations like file synchronization can be performed.
        /// When user is not logged in, information is returned from the settings.
        /// When user is logged in, information is retrieved from the <see cref="ChannelStatus"/> data.
        /// </summary>
        public bool IsValid
        {
            get 
            {
                // If user has no subscription -> false
                if (!HasSubscription)
                {
                    return false;
                }

                // When user is not logged in, IsValid is get from the settings
                if (m_channelStatus == null)
                {
                    if (m_settings == null)
                    {
                        return false;
                    }

                    return m_settings.IsValid;
                }

                // When user is logged in, IsValid is derived from ChannelStatus data
                return m_channelStatus.CanSynchronize && !HasExpired;
            }
        }

        /// <summary>
        /// Gets an Exception object if an error occurred while retrieving web service calls.
        /// </summary>
        public Exception ChannelStatusError
        {
            get
            {
                return m_channelStatusError;
            }
            private set
            {
                // Raise changed event only if exception value is really changed
                if (m_channelStatusError != value)
                {
                    m_channelStatusError = value;
                    RaisePropertyChanged("ChannelStatusError");
                }
            }
        }

        /// <summary>
        /// Gets whether myRenmevik subscription has expired. Synchronization can be performed in read-only mode.
        /// When user is not logged in, information is returned from the settings.
        /// When user is logged in, information is retrieved from the <see cref="ChannelStatus"/> data.
        /// </summary>
        public bool HasExpired
        {
            get
            {
                // If user has no subscription -> false
                if (!HasSubscription)
                {
                    return false;
                }

                // When user is not logged in, HasExpired is get from the settings
                if (m_channelStatus == null)
                {
                    if (m_settings == null)
                    {
                        return false;
                    }

                    return m_settings.HasExpired;
                }

                // When user is logged in, HasExpired is derived from ChannelStatus data
                return m_channelStatus.State == ChannelStatusStateEnum.Expired;
            }
        }

        /// <summary>
        /// Gets the anticipated expiration date of myRenmevik subscription
        /// When user is not logged in, information is returned from the settings.
        /// When user is logged in, information is retrieved from the <see cref="ChannelStatus"/> data.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                // If user has no subscription -> false
                if (!HasSubscription)
                {
                    // DateTime.MinValue stands for no expiration date known.
                    return DateTime.MinValue;
                }

                // When user is not logged in, ExpirationDate is get from the settings
                if (m_channelStatus == null)
                {
                    if (m_settings == null)
                    {
                        return DateTime.MinValue;
                    }

                    return m_settings.ExpirationDate;
                }

                // When user is logged in, ExpirationDate is derived from ChannelStatus data
                return m_channelStatus.ExpirationDate;
            }
        }

        /// <summary>
        /// Gets whether myRenmevik subscription storage space quota has been exceeded. Synchronization can be performed in read-only mode.
        /// When user is not logged in, information is returned from the settings.
        /// When user is logged in, information is retrieved from the <see cref="ChannelStatus"/> data.
        /// </summary>
        public bool IsQuotaExceeded
        {
            get
            {
                // If user has no subscription -> false
                if (!HasSubscription)
                {
                    return false;
                }

                // When user is not logged in, IsQuotaExceeded is get from the settings
                if (m_channelStatus == null)
                {
                    if (m_settings == null)
                    {
                        return false;
                    }

                    return m_settings.IsQuotaExceeded;
                }

                // When user is logged in, IsQuotaExceeded is derived from ChannelStatus data
                return m_channelStatus.State == ChannelStatusStateEnum.QuotaUploadExceeded; 
            }
        }

        /// <summary>
        /// Gets whether synchronized device is able to create a new collection (new myRenmevik video library).
        /// Typically this property is not inherited from the settings, because the user must be logged in in order to perform such an operation.
        /// </summary>
        public bool CanCreateCollection
        {
            get
            {
                // If user has no subscription -> false
                if (!HasSubscription)
                {
                    return false;
                }

                // When user is not logged in, CanCreateCollection is get from the settings
                if (m_channelStatus == null)
                {
                    if (m_settings == null)
                    {
                        return false;
                    }

                    return m_settings.CanCreateCollection;
                }

                // When user is logged in, CanCreateCollection is derived from ChannelStatus data
                if (m_channelStatus.State == ChannelStatusStateEnum.Expired || m_channelStatus.State == ChannelStatusStateEnum.QuotaUploadExceeded)
                {
                    return false;
                }

                return m_channelStatus.CanCreateCollection; 
            }
        }

        /// <summary>
        /// Forces refresh call to myRenmevik web services to retrieve subscription status and update data accordingly.
        /// When ChannelStatus has been obtained successfully, it issues a silent refresh call and 
        /// PropertyChanged notifications for <see cref="IsValid"/>, <see cref="CanCreateCollection"/>
        /// <see cref="HasExpired"/> and <see cref="IsQuotaExceeded"/> properties.
        /// When ChannelStatus is not available because user is not logged in, it poses no action.
        /// </summary>
        public void RefreshSubscriptionStatus()
        {
            GetSubscriptionStatus();
        }

        void OnSessionManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only UserInfo changes matter; other session manager properties are ignored.
            if (IsProperty(sender, e, "UserInfo"))
            {
                // Forgo any possible channel status error
                ChannelStatusError = null;

                // Is user logged in or out?
                if (m_sessionManager.UserInfo != null)
                {
                    InferSubscriptionFromUserInfo();
                }
                else
                {
                    // Clear values from settings only if Logout is not due to a temporary error (i.e. userinfo obtained through token stored locally)
                    if (!m_sessionManager.IsUserLoggedIn)
                    {
                        // ChannelId is assigned before AccountId because the AccountId setter
                        // raises ChannelId-derived notifications that should see the cleared
                        // channel.
                        ChannelId = -1;
                        AccountId = -1;
                        m_channelStatus = null;

                        RaisePropertyChanged("IsValid");
                        RaisePropertyChanged("CanCreateCollection");
                        RaisePropertyChanged("HasExpired");
                        RaisePropertyChanged("IsQuotaExceeded");
                        RaisePropertyChanged("ExpirationDate");
                        RaisePropertyChanged("ChannelStatus");                        
                    }

                    // The silent cycle is stopped on any loss of UserInfo, because
                    // SilentStatusUpdate dereferences UserInfo.
                    CancelSilentUpdateCycle();
                }

                RaisePropertyChanged("IsConnectedTo");
                RaisePropertyChanged("HasSubscription");
            }
        }

        void OnSessionManagerLoggedOut(object sender)
        {
            // An explicit logout wipes persisted subscription data, unlike the temporary UserInfo
            // loss above.
            if (m_settings!= null)
            {
                m_settings.Clear();
            }
        }

        void InferSubscriptionFromUserInfo()
        {
            if (m_sessionManager.UserInfo == null)
            {
                return;
            }
                
            // Fetch account id and channel id from User info
            AccountId = m_sessionManager.UserInfo.AccountId;
            ChannelId = m_sessionManager.UserInfo.PersonalChannelId;

            // In settings too
            if (m_settings != null)
            {
                // The flag is stored so HasSubscription can be answered from settings after
                // logout.
                m_settings.HasSubscription = HasSubscription;
            }

            // If a personal library is available, launch a web service call to get channel status
            GetSubscriptionStatus();

            // Launch a 120sec indefinite cycle to update status
            LaunchSilentUpdateCycle();
        }

        /// <summary>
        /// Calls the channel status service once. Success stores the status and copies derived
        /// values into settings; error or cancellation clears the status so getters fall back to
        /// settings. Every outcome raises the notifications.
        /// </summary>
        void GetSubscriptionStatus()
        {
            // HasSubscription is true here only while logged in or from settings; UserInfo is read
            // next, so this path relies on a logged-in caller.
            if (!HasSubscription)
            {
                return;
            }

            WebServiceClient wsc = WebServiceClient.Create();

            long channelId  = m_sessionManager.UserInfo.PersonalChannelId;
            string token    = m_sessionManager.SecurityToken;

            // Do not perform a channel status query if there is no personal library
            if (channelId == -1)
            {
                return;
            }
            
            wsc.GetChannelStatusCompleted += (sender, e) => 
            {
                if (e.Error != null)
                {
                    // Dropping the status makes the derived properties read the last persisted
                    // values instead of stale ones.
                    m_channelStatus = null;
                    ChannelStatusError = e.Error;
                    LogHelper.LogException(Logger, "myRenmevikSubscription: error while retrieving subscription status", e.Error);

                }
                else if (e.Cancelled)
                {
                    m_channelStatus = null;
                    LogHelper.LogWarning(Logger, "myRenmevikSubscription: retrieval of subscription status has been cancelled");
                }
                else 
                {
                    LogHelper.LogInfo(Logger, "myRenmevikSubscription: retrieval of subscription status successfully completed");

                    m_channelStatus = e.Result;
                    LogDump();

                    // Update inherited properties
                    if (m_settings != null)
                    {
                        // The status is assigned first, so these getters are computed from the
                        // fresh status before being persisted.
                        m_settings.CanCreateCollection  = CanCreateCollection;
                        m_settings.ExpirationDate       = ExpirationDate;
                        m_settings.HasExpired           = HasExpired;
                        m_settings.IsQuotaExceeded      = IsQuotaExceeded;
                        m_settings.IsValid              = IsValid;
                    }
                }

                RaisePropertyChanged("IsValid");
                RaisePropertyChanged("IsConnectedTo");
                RaisePropertyChanged("CanCreateCollection");
                RaisePropertyChanged("HasExpired");
                RaisePropertyChanged("IsQuotaExceeded");
                RaisePropertyChanged("ExpirationDate");
                RaisePropertyChanged("ChannelStatus");
            };

            // The completion handler is attached before the call so a fast reply cannot be missed.
            wsc.GetChannelStatusAsync(channelId, m_sessionManager.SecurityToken);
        }

        void LaunchSilentUpdateCycle()
        {
            CancelSilentUpdateCycle();

            m_updateCancellationTokenSource = new CancellationTokenSource();

            // The first silent update runs one refresh period after launch; the immediate status
            // query is made separately by GetSubscriptionStatus.
            Task.Delay(m_statusRefreshRate, m_updateCancellationTokenSource.Token).ContinueWith(
              delayTask =>
              {
                  if (!delayTask.IsCanceled)
                  {
                      // Reads the field, which may have been replaced or set to null by a later
                      // cancel.
                      SilentStatusUpdate(m_updateCancellationTokenSource.Token);
                  }
              }
            );
        }

        /// <summary>
        /// One silent poll. It keeps ChannelStatusError and the current status on failure, and from
        /// its completion handler schedules the next poll with the same token, so the chain ends
        /// only through cancellation or one of the early returns.
        /// </summary>
        void SilentStatusUpdate(CancellationToken cancellationToken)
        {
            try
            { 
                if (!HasSubscription)
                {
                    return;
                }

                // The token is checked before building a client, so a cancelled cycle stops
                // without a network call.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                WebServiceClient wsc = WebServiceClient.Create();

                long channelId  = m_sessionManager.UserInfo.PersonalChannelId;
                string token    = m_sessionManager.SecurityToken;

                // Do not perform a channel status query if there is no personal library
                if (channelId == -1)
                {
                    return;
                }
            
                wsc.GetChannelStatusCompleted += (sender, e) => 
                {
                    if (e.Error != null)
                    {
                        LogHelper.LogException(Logger, "myRenmevikSubscription Silent Update: error while retrieving subscription status", e.Error);

                        // Keep ChannelStatusError untouched
                    }
                    else if (e.Result == null)
                    {
                        LogHelper.LogWarning(Logger, "myRenmevikSubscription Silent Update: retrieval of subscription status has returned en empty result field");
                    }
                    else if (e.Cancelled)
                    {
                        LogHelper.LogWarning(Logger, "myRenmevikSubscription Silent Update: retrieval of subscription status has been cancelled");
                    }
                    else 
                    {
                        m_channelStatus = e.Result;

                        // Update inherited properties
                        if (m_settings != null)
                        {
                            m_settings.CanCreateCollection  = CanCreateCollection;
                            m_settings.ExpirationDate       = ExpirationDate;
                            m_settings.HasExpired           = HasExpired;
                            m_settings.IsQuotaExceeded      = IsQuotaExceeded;
                            m_settings.IsValid              = IsValid;
                        }

                        // Only the two state-driven properties are notified here; other listeners
                        // see changes through the settings or the next explicit refresh.
                        RaisePropertyChanged("HasExpired");
                        RaisePropertyChanged("IsQuotaExceeded");
                    }

                    // The next poll is scheduled whatever the outcome, so errors do not end the
                    // cycle; a cancelled delay stops it.
                    Task.Delay(m_statusRefreshRate, cancellationToken).ContinueWith(
                      delayTask =>
                      {
                          if (!delayTask.IsCanceled)
                          {
                              SilentStatusUpdate(cancellationToken);
                          }
                      }
                    );           
                };

                // Checked again because the cycle may have been cancelled while the client was
                // being built.
                if (!cancellationToken.IsCancellationRequested)
                {
                    wsc.GetChannelStatusAsync(channelId, m_sessionManager.SecurityToken);
                }
            }
            catch (Exception exc)
            {
                LogHelper.LogException(Logger, "myRenmevikSubscription Silent Update: an error occured:", exc);
            }
        }

        void CancelSilentUpdateCycle()
        {
            // Cancel comes before Dispose so pending delays observe cancellation; clearing the
            // field lets the next launch create a fresh source.
            if (m_updateCancellationTokenSource != null)
            {
                m_updateCancellationTokenSource.Cancel();
                m_updateCancellationTokenSource.Dispose();
                m_updateCancellationTokenSource = null;
            }
        }

        void LogDump()
        {           
            // m_accountId is logged rather than AccountId, so while logged in this shows the
            // stored value.
            LogHelper.LogInfo(Logger, string.Format("==== myRenmevik Subscription status for Channel {0} / Account {1} ====", m_sessionManager?.UserInfo?.PersonalChannelId ?? -1, m_accountId));
            LogHelper.LogInfo(Logger, string.Format("IsValid = {0}", IsValid));
            LogHelper.LogInfo(Logger, string.Format("CanCreateCollection = {0}", CanCreateCollection));
            LogHelper.LogInfo(Logger, string.Format("HasExpired = {0}", HasExpired));
            LogHelper.LogInfo(Logger, string.Format("IsQuotaExceeded = {0}", IsQuotaExceeded));
            LogHelper.LogInfo(Logger, string.Format("ExpirationDate = {0}", ExpirationDate));
            LogHelper.LogInfo(Logger, string.Format("License = {0}", UserInfo?.LicenseTypeName));
            LogHelper.LogInfo(Logger, string.Format("Distribution = {0}", UserInfo?.LicenseDistribution));
            LogHelper.LogInfo(Logger, string.Format("AutoRenew = {0}", UserInfo?.IsLicenseAutoRenew));            
        }
        

        #region Private Fields

        ISessionManager m_sessionManager                                = null;
        ImyRenmevikSubscriptionSettings m_settings                      = null;
        ChannelStatus   m_channelStatus                                 = null;
        Exception       m_channelStatusError                            = null;

        int m_accountId                                                 = -1;
        /// <summary>
        /// 2 * 60 * 1000 = 120000 ms, the Task.Delay period between silent polls.
        /// </summary>
        int m_statusRefreshRate                                         = 2 * 60 * 1000;             // Refreshes status every 2 minutes
        CancellationTokenSource         m_updateCancellationTokenSource = null;
        #endregion
    }
}

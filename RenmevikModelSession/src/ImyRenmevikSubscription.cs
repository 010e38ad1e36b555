using System;
using System.ComponentModel;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The user's subscription to the online library: whether it is valid, expired or over quota,
    /// from the channel status while signed in, else from the stored settings.
    /// </summary>
    public interface ImyRenmevikSubscription : INotifyPropertyChanged
    {
        ImyRenmevikSubscriptionSettings Settings { get; set; }
        int AccountId { get; set; }
        long ChannelId { get; }
        bool IsConnectedTo { get; }
        bool HasSubscription { get; }
        UserInfo UserInfo { get; }
        ChannelStatus ChannelStatus { get; }
        Exception ChannelStatusError { get; }
        bool IsValid { get; }
        bool HasExpired { get; }
        DateTime ExpirationDate { get; }
        bool IsQuotaExceeded { get; }
        bool CanCreateCollection { get; }
        void RefreshSubscriptionStatus();
    }
}

using System;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The last known state of the user's subscription, kept for when the user is not signed in.
    /// </summary>
    public interface ImyRenmevikSubscriptionSettings
    {
        int AccountId { get; set; }
        long ChannelId { get; set; }
        bool HasSubscription { get; set; }
        bool IsValid { get; set; }
        bool HasExpired { get; set; }
        DateTime ExpirationDate { get; set; }
        bool IsQuotaExceeded { get; set; }
        bool CanCreateCollection { get; set; }
        void Clear();
    }
}

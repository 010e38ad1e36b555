using System;
using Renmevik.Common;
using Renmevik.Model.Session;

namespace Renmevik.Model.LocalSession
{
    /// <summary>
    /// The last known state of the user's myRenmevik subscription, kept on the device for when
    /// the user is not signed in. Clear forgets it (no account, no channel, no valid subscription).
    /// </summary>
    [Serializable]
    public class myRenmevikSubscriptionSettings : BindableObject, ImyRenmevikSubscriptionSettings
    {
        public myRenmevikSubscriptionSettings()
        {
            Clear();
        }

        public int AccountId { get; set; }
        public long ChannelId { get; set; }
        public bool HasSubscription { get; set; }
        public bool IsValid { get; set; }
        public bool HasExpired { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool IsQuotaExceeded { get; set; }
        public bool CanCreateCollection { get; set; }

        public void Clear()
        {
            AccountId = -1;
            ChannelId = -1;
            HasSubscription = false;
            IsValid = false;
            HasExpired = false;
            ExpirationDate = DateTime.MinValue;
            IsQuotaExceeded = false;
            CanCreateCollection = false;
        }
    }
}

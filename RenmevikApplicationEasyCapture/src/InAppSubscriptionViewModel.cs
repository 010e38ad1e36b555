using System;
using Android.Content;
using Renmevik.Model.Session;
using Renmevik.ViewModel;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The in-app subscription offer: the store products the app sells (configured product ids)
    /// for the signed-in user's myRenmevik subscription. Set up once by the application controller
    /// when the configuration lists products.
    /// </summary>
    public class InAppSubscriptionViewModel
    {
        /// <summary>
        /// The step of a purchase at which a failure happened.
        /// </summary>
        public enum TransactionPhase
        {
            Connection,
            ProductQuery,
            Purchase,
            Acknowledgement,
        }

        static readonly Lazy<InAppSubscriptionViewModel> g_instance = new Lazy<InAppSubscriptionViewModel>(() => new InAppSubscriptionViewModel());

        InAppSubscriptionViewModel()
        {
        }

        public static InAppSubscriptionViewModel Instance
        {
            get { return g_instance.Value; }
        }

        /// <summary>The product ids offered, null before Initialize.</summary>
        public string[] ProductIds { get; private set; }

        /// <summary>The subscription the products renew.</summary>
        public ImyRenmevikSubscription Subscription { get; private set; }

        public ISessionManager SessionManager { get; private set; }

        public bool IsInitialized { get; private set; }

        Context m_context;
        ISystemUIHandler m_uiHandler;

        public void Initialize(Context context, string[] productIds, ImyRenmevikSubscription subscription, ISessionManager sessionManager, ISystemUIHandler uiHandler)
        {
            m_context = context;
            m_uiHandler = uiHandler;
            ProductIds = productIds;
            Subscription = subscription;
            SessionManager = sessionManager;
            IsInitialized = true;
            m_uiHandler?.LogInfo("InAppSubscriptionViewModel --- " + (productIds == null ? 0 : productIds.Length) + " product(s) offered");
        }
    }
}

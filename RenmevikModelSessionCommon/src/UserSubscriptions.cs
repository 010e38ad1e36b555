using Renmevik.Model.Session;

namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The subscriptions of the user signed in through the session manager.
    /// </summary>
    public class UserSubscriptions : IUserSubscriptions
    {
        private ISessionManager m_sessionManager;

        public UserSubscriptions(ISessionManager sessionManager)
        {
            m_sessionManager = sessionManager;
        }
    }
}

using Renmevik.Model.Session;

namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The account of the user signed in through the session manager; its changes are frozen
    /// through the freeze manager of the context.
    /// </summary>
    public class AccountManager : IAccountManager
    {
        private ISessionManager m_sessionManager;
        private IFreezeManager m_freezeManager;

        public AccountManager(ISessionManager sessionManager, IFreezeManager freezeManager)
        {
            m_sessionManager = sessionManager;
            m_freezeManager = freezeManager;
        }
    }
}

/*
 * Takes and releases a presenter item match's lock without counting: after the first success,
 * repeated TryAcquireLock calls return true, and a single ReleaseLock frees the lock. m_isMyLock
 * records whether this instance holds the lock and is guarded by m_lockObject.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    public class PIMatchLocker : IDocumentLocking
    {
        private IPresenterItemMatch m_match;
        private bool m_isMyLock;
        private object m_lockObject = new object();

        public PIMatchLocker(IPresenterItemMatch match)
        {
            m_match = match;
        }

        public bool TryAcquireLock()
        {
            // With no match there is nothing to lock, so acquiring succeeds and releasing reports
            // false.
            if (m_match == null)
            {
                return true;
            }
            lock (m_lockObject)
            {
                if (m_isMyLock)
                {
                    return true;
                }

                m_isMyLock = m_match.TryAcquireLock2();
                return m_isMyLock;
            }
        }

        public bool ReleaseLock()
        {
            if (m_match == null)
            {
                return false;
            }
            lock (m_lockObject)
            {
                if (m_isMyLock)
                {
                    m_match.ReleaseLock2();
                    m_isMyLock = false;
                    return true;
                }
                return false;
            }
        }
    }
}

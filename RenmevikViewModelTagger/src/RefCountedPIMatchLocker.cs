/*
 * Counts nested acquisitions of a presenter item match's lock, so the lock is taken on the first
 * TryAcquireLock and given back only when the matching number of ReleaseLock calls is reached.
 * m_isMyLock and m_refCount change together under m_lockObject. An inconsistent state, or a
 * release without a hold, is thrown and caught inside the same method, so callers just get false.
 * Disposing clears both fields and drops the match, after which every call takes the null-match
 * path.
 */
using Renmevik.Common;
using Renmevik.Model.Presenter;
using System;

namespace Renmevik.ViewModel.Tagger
{
    public class RefCountedPIMatchLocker : DisposableObject, IDocumentLocking
    {
        private IPresenterItemMatch m_match;
        private int m_refCount;
        private bool m_isMyLock;
        private object m_lockObject = new object();

        public RefCountedPIMatchLocker(IPresenterItemMatch match)
        {
            m_match = match;
        }

        protected override void DisposeDerived()
        {
            lock (m_lockObject)
            {
                if (m_match == null)
                {
                    return;
                }
                try
                {
                    if (m_isMyLock)
                    {
                        // Holding the lock or a nonzero count at dispose time throws, and the
                        // catch below resets both fields; on a clean state nothing is reset.
                        throw new Exception("RefCountedPIMatchLocker.DisposeDerived: m_isMyLock. m_refCount == " + m_refCount.ToString());
                    }
                    if (m_refCount != 0)
                    {
                        throw new Exception("RefCountedPIMatchLocker.DisposeDerived: !m_isMyLock. m_refCount == " + m_refCount.ToString());
                    }
                }
                catch (Exception)
                {
                    m_isMyLock = false;
                    m_refCount = 0;
                }
                m_match = null;
            }
        }

        public bool TryAcquireLock()
        {
            lock (m_lockObject)
            {
                if (m_match == null)
                {
                    // With no match, or after dispose, acquiring always succeeds.
                    return true;
                }
                try
                {
                    //nested locks
                    if (m_isMyLock)
                    {
                        if (m_refCount <= 0)
                        {
                            throw new Exception("RefCountedPIMatchLocker.TryAcquireLock: m_isMyLock. m_refCount == " + m_refCount.ToString());
                        }
                        // A nested acquire only raises the count, without calling TryAcquireLock2
                        // again.
                        ++m_refCount;
                        return true;
                    }

                    //first lock
                    var locked = m_match.TryAcquireLock2();
                    // A failed first attempt leaves the state at not held with a count of 0; a
                    // success starts the count at 1.
                    if (locked == false)
                    {
                        m_isMyLock = false;
                        m_refCount = 0;
                    }
                    else
                    {
                        m_isMyLock = true;
                        m_refCount = 1;
                    }
                    return locked;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool ReleaseLock()
        {
            lock (m_lockObject)
            {
                if (m_match == null)
                {
                    return false;
                }
                try
                {
                    //general case
                    if (m_isMyLock)
                    {
                        if (m_refCount <= 0)
                        {
                            throw new Exception("RefCountedPIMatchLocker.Release: m_refCount == " + m_refCount.ToString());
                        }
                        // E.g. after two acquires, the first release drops the count from 2 to 1
                        // and returns false; the second calls ReleaseLock2 and returns true; a
                        // third reaches the throw below and returns false.
                        if (m_refCount >= 2)
                        {
                            --m_refCount;
                            return false;
                        }
                        else
                        {
                            m_match.ReleaseLock2();
                            m_refCount = 0;
                            m_isMyLock = false;
                            return true;
                        }
                    }

                    //trying to release an unholded lock
                    throw new Exception("RefCountedPIMatchLocker.Release: !m_isMyLock. m_refCount=" + m_refCount.ToString());
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns false once the match is gone, e.g. after dispose.
        /// </summary>
        public bool IsLockedByMe()
        {
            if (m_match == null)
            {
                return false;
            }
            return m_isMyLock;
        }
    }
}

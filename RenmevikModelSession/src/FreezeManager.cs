/*
 * Tracks how many times each freeze context flag has been frozen and not yet unfrozen. Freeze and
 * Unfreeze split a combined value into single bits and change each bit's count under a lock. The
 * event is raised after the lock is released, and only for bits whose frozen state flipped.
 * Queries report whether any requested bit currently has a count above zero.
 */
using System;
using System.Collections.Generic;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Implements IFreezeManager with a count per context; a context is frozen while its count is
    /// above zero. FreezeContextChanged is raised when a context becomes frozen or free.
    /// </summary>
    public class FreezeManager : IFreezeManager
    {
        public void Freeze(FreezeContext freezeContext)
        {
            // Collects only the bits that go from 0 to 1, because only those become frozen.
            FreezeContext changed = FreezeContext.None;
            lock (m_counts)
            {
                foreach (FreezeContext context in Split(freezeContext))
                {
                    m_counts.TryGetValue(context, out int count);
                    m_counts[context] = count + 1;
                    // For example, Freeze(A|B) with A at 1 and B at 0 leaves A at 2 and B at 1,
                    // and reports only B.
                    if (count == 0)
                        changed |= context;
                }
            }
            // Raised outside the lock, so handlers run without holding it.
            Notify(changed);
        }

        public void Unfreeze(FreezeContext freezeContext)
        {
            FreezeContext changed = FreezeContext.None;
            lock (m_counts)
            {
                foreach (FreezeContext context in Split(freezeContext))
                {
                    // Unfreezing a context that is not frozen does nothing, so counts never go
                    // below zero.
                    if (!m_counts.TryGetValue(context, out int count) || count == 0)
                        continue;
                    m_counts[context] = count - 1;
                    // A count of 1 drops to 0, so this context becomes free and is reported.
                    if (count == 1)
                        changed |= context;
                }
            }
            Notify(changed);
        }

        public bool HasAtLeastOneFreezeContext(FreezeContext freezeContexts)
        {
            lock (m_counts)
            {
                foreach (KeyValuePair<FreezeContext, int> entry in m_counts)
                {
                    // True when any frozen context shares a bit with the request.
                    if (entry.Value > 0 && (entry.Key & freezeContexts) != 0)
                        return true;
                }
            }
            return false;
        }

        public bool HasAtLeastOneFreezeContext(int freezeContexts)
        {
            // The int is reinterpreted as flags, so every set bit is tested.
            return HasAtLeastOneFreezeContext((FreezeContext)freezeContexts);
        }

        public event FreezeContextChangedHandler FreezeContextChanged;

        private void Notify(FreezeContext changed)
        {
            if (changed != FreezeContext.None && FreezeContextChanged != null)
                FreezeContextChanged(this, new FreezeContextChangedArgs(changed));
        }

        private static IEnumerable<FreezeContext> Split(FreezeContext contexts)
        {
            // Only bits 0 through 30 are produced, so a flag on bit 31 is never counted.
            for (int bit = 0; bit < 31; bit++)
            {
                var context = (FreezeContext)(1 << bit);
                if ((contexts & context) != 0)
                    yield return context;
            }
        }

        private readonly Dictionary<FreezeContext, int> m_counts = new Dictionary<FreezeContext, int>();
    }
}

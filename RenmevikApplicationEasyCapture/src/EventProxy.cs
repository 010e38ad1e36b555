using System;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Relays an event to a static handler with the target it was made for, holding the target
    /// only weakly: a view whose child's click is wired through the proxy is not kept alive by
    /// the child, and once collected its events are dropped.
    /// </summary>
    public class EventProxy<TTarget, TArgs> where TTarget : class
    {
        readonly WeakReference<TTarget> m_target;

        public EventProxy(TTarget target)
        {
            m_target = new WeakReference<TTarget>(target);
        }

        /// <summary>The handler: the target, the event's sender and its arguments.</summary>
        public Action<TTarget, object, TArgs> Handle { get; set; }

        /// <summary>The event handler to subscribe.</summary>
        public void HandleEvent(object sender, TArgs args)
        {
            TTarget target;
            if (Handle != null && m_target.TryGetTarget(out target))
                Handle(target, sender, args);
        }
    }
}

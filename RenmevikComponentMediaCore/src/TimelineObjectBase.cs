/*
 * Holds the common state of a timeline object: its id, start and end values, active and enabled
 * flags, and a per-instance lock, leaving the current position to derived classes.
 */
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public abstract class TimelineObjectBase : DisposableObject, ITimelineObject
    {
        protected string m_id;
        protected long m_start;
        protected long m_end;
        protected bool m_isActive;
        /// <summary>
        /// Objects start enabled but inactive, with start and end at zero.
        /// </summary>
        protected bool m_isEnabled = true;
        /// <summary>
        /// One lock per instance; the virtual LockObject lets a derived object return another
        /// object's lock instead.
        /// </summary>
        private object m_lockObject = new object();

        protected TimelineObjectBase(string id)
        {
            m_id = id;
        }

        #region ITimelineObject implementation

        public string Id
        {
            get { return m_id; }

            set { m_id = value; }
        }

        /// <summary>
        /// No check ties Start to End, so either can be set in any order and End may be below
        /// Start.
        /// </summary>
        public long Start
        {
            get { return m_start; }

            set { m_start = value; }
        }

        public long End
        {
            get { return m_end; }

            set { m_end = value; }
        }

        public bool IsActive
        {
            get { return m_isActive; }

            set { m_isActive = value; }
        }

        public bool IsEnabled
        {
            get { return m_isEnabled; }

            set { m_isEnabled = value; }
        }

        public virtual bool RequiresInitialActivation
        {
            get { return false; }
        }

        /// <summary>
        /// Only sets the flag; derived classes override it to add work, and
        /// RequiresInitialActivation stays false unless overridden.
        /// </summary>
        public virtual void Activate()
        {
            IsActive = true;
        }

        public virtual void Deactivate()
        {
            IsActive = false;
        }

        /// <summary>
        /// Object used to lock this timeline object during the next set of operations
        /// </summary>
        public virtual object LockObject
        {
            get
            {
                return m_lockObject;
            }
        }

        /// <summary>
        /// The current value of the object. It must be fixed, meaning it can't vary while the object is acquired
        /// </summary>
        public abstract long TimelinePosition
        {
            get;
        }

        #endregion ITimelineObject implementation
    }
}

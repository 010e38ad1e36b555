using Renmevik.Common;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// Base of the device's visual objects: id, z order and the update pass last applied. An
    /// update pass with a new id invalidates the object, so that it rebuilds what it draws from
    /// the attributes set on it since; the same id again does nothing.
    /// </summary>
    public abstract class VisualObjectBase : DisposableObject, IVisualObject
    {
        #region Private members

        string m_id;
        int m_zOrder;
        int m_updateId = -1;

        #endregion Private members

        #region Constructor

        protected VisualObjectBase(string id)
        {
            m_id = id;
        }

        #endregion Constructor

        #region IVisualObject

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int ZOrder
        {
            get { return m_zOrder; }
            set { m_zOrder = value; }
        }

        public int UpdateId
        {
            get { return m_updateId; }
        }

        public void Update(int updateId)
        {
            if (updateId == m_updateId)
                return;

            m_updateId = updateId;
            Invalidate();
        }

        #endregion IVisualObject

        /// <summary>
        /// Marks what the object draws as out of date.
        /// </summary>
        protected abstract void Invalidate();
    }
}

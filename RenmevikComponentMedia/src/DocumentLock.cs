/*
 * Holds a document lock for an object's lifetime. The constructor locks the document, optionally
 * for one object, and disposal unlocks it for that same object. A null locking service makes both
 * steps no-ops.
 */
using Renmevik.Common;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.Media
{
    public class DocumentLock : DisposableObject
    {
        private IDocumentLocking m_documentLocking;
        private IObjectBase m_object;

        public DocumentLock(IDocumentLocking documentLocking)
            : this(documentLocking, null)
        {
        }

        public DocumentLock(IDocumentLocking documentLocking, IObjectBase obj)
        {
            m_documentLocking = documentLocking;
            m_object = obj;
            if (m_documentLocking != null)
                m_documentLocking.LockDocument(obj);
        }

        protected override void DisposeDerived()
        {
            if (m_documentLocking != null)
            {
                m_documentLocking.UnlockDocument(m_object);
            }
            // Clearing the fields means a repeated DisposeDerived call finds no service and does
            // not unlock a second time.
            m_documentLocking = null;
            m_object = null;
        }
    }
}

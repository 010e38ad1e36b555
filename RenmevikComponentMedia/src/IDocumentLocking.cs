using Renmevik.Model.Drawing;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Locks a drawing document (or one object of it) while it is changed, so that the player
    /// does not draw it half-changed. DocumentLock pairs the calls.
    /// </summary>
    public interface IDocumentLocking
    {
        void LockDocument(IObjectBase obj);
        void UnlockDocument(IObjectBase obj);
    }
}

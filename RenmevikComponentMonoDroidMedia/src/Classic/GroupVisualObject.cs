/*
 * Keeps an ordered child list for the classic device's retained tree and keeps each child's
 * ParentVisualObject in step with it. AddChild first calls the old group's RemoveChild, then sets
 * this group as parent. RemoveChild clears the link only if it still points here. Children that do
 * not implement IVisualObjectInternal are listed but get no parent link. Disposal calls the
 * parent's RemoveChild, which also sets this group's own ParentVisualObject to null.
 */
namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using System.Collections.Generic;
    using Android.Graphics.Drawables;
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// A group of the classic drawing device's retained tree: it holds its children in the
    /// order they were added. It draws nothing itself (no Drawable); disposing it detaches it
    /// from its parent group.
    /// </summary>
    public class GroupVisualObject : VisualObjectBase, IGroupVisualObject, IVisualObjectInternal
    {
        #region Private members

        GroupVisualObject m_parentVisualObject;
        /// <summary>
        /// Kept in insertion order; Contains and Remove find children by their Equals, scanning the
        /// list.
        /// </summary>
        List<IVisualObject> m_children = new List<IVisualObject>();

        #endregion Private members

        #region Constructor

        public GroupVisualObject(string id)
            : base(id)
        {
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
            if (m_parentVisualObject != null)
            {
                m_parentVisualObject.RemoveChild(this);
            }
        }

        protected override void Invalidate()
        {
        }

        #region IVisualObjectInternal

        public GroupVisualObject ParentVisualObject
        {
            get { return m_parentVisualObject; }
            // AddChild and RemoveChild of the owning group set this; setting it directly does not
            // put the object in that group's list.
            set { m_parentVisualObject = value; }
        }

        public Drawable Drawable
        {
            get { return null; }
        }

        #endregion IVisualObjectInternal

        public IList<IVisualObject> Children
        {
            // This is the live list, not a copy, so adding or removing through it skips the parent
            // bookkeeping of AddChild and RemoveChild.
            get { return m_children; }
        }

        /// <summary>
        /// A child already in the group is not added twice; one in another group leaves it.
        /// </summary>
        public void AddChild(IVisualObject visualObject)
        {
            if (m_children.Contains(visualObject))
            {
                return;
            }
            IVisualObjectInternal visualObjectInternal = visualObject as IVisualObjectInternal;
            if (visualObjectInternal != null)
            {
                if (visualObjectInternal.ParentVisualObject != null)
                {
                    // The old group's RemoveChild still sees itself as parent and clears the link;
                    // the next line then points it at this group.
                    visualObjectInternal.ParentVisualObject.RemoveChild(visualObject);
                }
                visualObjectInternal.ParentVisualObject = this;
            }
            m_children.Add(visualObject);
        }

        public bool RemoveChild(IVisualObject visualObject)
        {
            if (!m_children.Remove(visualObject))
            {
                return false;
            }
            IVisualObjectInternal visualObjectInternal = visualObject as IVisualObjectInternal;
            // A link that already points to another group is left alone, e.g. for a child listed
            // here without this group being its parent.
            if (visualObjectInternal != null && visualObjectInternal.ParentVisualObject == this)
            {
                visualObjectInternal.ParentVisualObject = null;
            }
            return true;
        }

        public bool ContainsChild(IVisualObject visualObject)
        {
            return m_children.Contains(visualObject);
        }
    }
}

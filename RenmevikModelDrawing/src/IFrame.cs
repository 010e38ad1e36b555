using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
    /// <summary>
    /// Frames map child coordinates through their own transform; hit testing and moving use its
    /// inverse.
    /// </summary>
    public interface IFrame : IGroup
    {
        IData<Rect2> ViewPort { get; set; }
        IData<Rect2> ViewBox {get; set;}
        IData<Rect2> ClipViewPort { get; set; }
    }

    /// <summary>
    /// Modify visitor interface
    /// </summary>
    public interface ICustomMoveCallback
    {
        /// <summary>
        /// Return true if moving was handled in a special way
        /// </summary>
        bool MoveNode(INode node, Data.DataTime time, Vector2 offset);
    }

    public delegate void GroupClearedHandler(IGroup group);
    public delegate void GroupChildAddedHandler(IGroup group, INode node, int index);
    public delegate void GroupChildRemovedHandler(IGroup group, INode node, int index);
    public delegate void GroupChildMovedHandler(IGroup group, INode node, int oldIndex, int newIndex);
}

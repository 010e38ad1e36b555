/*
 * Internal contracts for visual objects that expose an Android Drawable and a settable parent
 * group, with a video variant that adds its element.
 */
namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Android.Graphics.Drawables;

    public interface IVisualObjectInternal
    {
        GroupVisualObject ParentVisualObject { get; set; }
        Drawable Drawable { get; }
    }

    public interface IVideoVisualObjectInternal : IVisualObjectInternal
    {
        IInternalVideoElement VideoElement { get; }
    }
}

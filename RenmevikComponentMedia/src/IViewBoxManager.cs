using Renmevik.Math;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Maps the model space of a composition (its original view box) into the view port: the
    /// stretched view box (ViewBox0), the zoomed and shifted view box (ViewBox) and the transforms
    /// between the two spaces.
    /// </summary>
    public interface IViewBoxManager
    {
        event ViewBoxManagerChangedHandler ViewBox0Changed;
        event ViewBoxManagerChangedHandler ViewBoxChanged;

        Rect2 ViewBox0 { get; }
        Rect2 ViewBox { get; }
        Rect2 OriginalViewBox { get; set; }
        Rect2 ViewPort { get; set; }
        StretchMode StretchMode { get; set; }
        Vector2 ViewBoxCenter { get; set; }
        double ZoomFactor { get; set; }
        double MaxZoomFactor { get; set; }
        bool IsValid { get; }
        Matrix3 ModelToViewTransform { get; }
        Matrix3 ViewToModelTransform { get; }

        void DeepCopyTo(IViewBoxManager viewBoxManager);
        object Clone();
        Vector2 TransformModelToView(Vector2 pointInModelSpace);
        Vector2 TransformViewToModel(Vector2 pointInViewSpace);
        Vector2 ScaleModelToView(Vector2 vectorInModelSpace);
        Vector2 ScaleViewToModel(Vector2 vectorInViewSpace);
        void BeginViewBoxConstraintMode(ViewBoxConstraintMode viewBoxConstraintMode);
        void EndViewBoxConstraintMode(ViewBoxConstraintMode viewBoxConstraintMode);
        void SetZoom(Vector2 viewBoxCenter, double zoomFactor, bool vectorIsInModelSpace);
        void Zoom(Vector2 zoomCenter, double relativeZoomFactor, bool vectorIsInModelSpace);
        void Shift(Vector2 delta, bool vectorIsInModelSpace);
        void MaximizeWidth();
        void MaximizeHeight();
    }
}

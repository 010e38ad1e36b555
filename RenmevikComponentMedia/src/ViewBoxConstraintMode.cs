
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Whether the view box may leave the original view box while zooming and shifting.
    /// </summary>
    public enum ViewBoxConstraintMode
    {
        Free,
        ConstrainedByOriginalViewBox,
    }
}


namespace Renmevik.Component.Media
{
    /// <summary>
    /// How the original view box is stretched into the view port.
    /// </summary>
    public enum StretchMode
    {
        None,
        Normal,
        Fit,
        Fill,
        UniformFromOut,
        Shrink,
        PreserveAspectRatioDontJustify,
        StretchToFitAndTrimOverflowing,
        /// <summary>The original view box fitted whole in the view port: ViewBoxManager's Fit.</summary>
        Uniform = Fit,
    }
}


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
        StretchToFitAndTrimOverflowing,
        /// <summary>The original view box fitted whole in the view port: ViewBoxManager's Fit.</summary>
        Uniform = Fit,
        /// <summary>The original view box fitted whole in the view port (the image composer's): ViewBoxManager's Fit.</summary>
        PreserveAspectRatioDontJustify = Fit,
    }
}

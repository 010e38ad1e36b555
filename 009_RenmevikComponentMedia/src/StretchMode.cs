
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
        Uniform,
        UniformFromOut,
        Shrink,
        PreserveAspectRatioDontJustify,
        StretchToFitAndTrimOverflowing,
    }
}

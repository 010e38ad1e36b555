namespace Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents
{
    using Android.Graphics;
    using Android.Opengl;
    using Android.Views;
    using Renmevik.Math;
    using Java.Lang;

    /// <summary>
    /// Raised when the output surface has a new frame.
    /// </summary>
    internal delegate void OutputSurfaceFrameAvailableHandler(OutputSurface outputSurface);
}

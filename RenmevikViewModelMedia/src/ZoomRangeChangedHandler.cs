namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Called with no arguments after the zoom range of a sector timeline has changed.
    /// </summary>
    public delegate void ZoomRangeChangedHandler();
}

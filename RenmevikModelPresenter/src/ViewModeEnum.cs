namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// The views of a section or sector by name: the view index that SetViewDrawingDocument and
    /// GetViewDrawingDocument take.
    /// </summary>
    public static class ViewModeEnum
    {
        /// <summary>
        /// The video view: the first view (the scene's own media).
        /// </summary>
        public const int Video = 0;
    }
}
